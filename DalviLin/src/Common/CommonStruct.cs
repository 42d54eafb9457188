using System;
using System.Runtime.InteropServices;

namespace DalviLin.Common
{
    /// <summary>
    /// ATT opcodes as carried on the wire, one byte each. Members are not in numeric order: the
    /// write command is 0x52 but sits among the 0x1x values. A cast from any received byte yields
    /// an attOpcode even when no member matches, so check with Enum.IsDefined before relying on a
    /// name.
    /// </summary>
    public enum attOpcode : byte
    {
        /**
        * ATT Opcode for Read By Type Request
        */
        sl_bt_gatt_read_by_type_request = 0x08,
        /**
        * ATT Opcode for Read By Type Response
        */
        sl_bt_gatt_read_by_type_response = 0x09,
        /**
        * ATT Opcode for Read Request
        */
        sl_bt_gatt_read_request = 0x0a,
        /**
        * ATT Opcode for Read Response
        */
        sl_bt_gatt_read_response = 0x0b,
        /**
        * ATT Opcode for Read Blob Request
        */
        sl_bt_gatt_read_blob_request = 0x0c,
        /**
        * ATT Opcode for Read Blob Response
        */
        sl_bt_gatt_read_blob_response = 0x0d,
        /**
        * ATT Opcode for Read Multiple Request
        */
        sl_bt_gatt_read_multiple_request = 0x0e,
        /**
        * ATT Opcode for Read Multiple Response
        */
        sl_bt_gatt_read_multiple_response = 0x0f,
        /**
        * ATT Opcode for Write Request
        */
        sl_bt_gatt_write_request = 0x12,
        /**
        * ATT Opcode for Write Response
        */
        sl_bt_gatt_write_response = 0x13,
        /**
        * ATT Opcode for Write Command
        */
        sl_bt_gatt_write_command = 0x52,
        /**
        * ATT Opcode for Prepare Write Request
        */
        sl_bt_gatt_prepare_write_request = 0x16,
        /**
        * ATT Opcode for Prepare Write Response
        */
        sl_bt_gatt_prepare_write_response = 0x17,
        /**
        * ATT Opcode for Execute Write Request
        */
        sl_bt_gatt_execute_write_request = 0x18,
        /**
        * ATT Opcode for Execute Write Response
        */
        sl_bt_gatt_execute_write_response = 0x19,
        /**
        * ATT Opcode for Handle Value Notification
        */
        sl_bt_gatt_handle_value_notification = 0x1b,
        /**
        * ATT Opcode for Handle Value Indication
        */
        sl_bt_gatt_handle_value_indication = 0x1d
    };

    /// <summary>
    /// Pack = 1 removes padding, so the fields sit back to back in declaration order. Reordering or
    /// retyping a field changes every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct byte_array
    {
        /// <summary>
        /// Count of meaningful bytes in data. It is independent of the fixed marshalled capacity
        /// below.
        /// </summary>
        public ushort len;
        /// <summary>
        /// SizeConst fixes the unmanaged size at 65535 bytes whatever len says. The marshalled
        /// struct is therefore always 2 + 65535 = 65537 bytes, and only the first len bytes carry
        /// content.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65535)]
        public byte[] data;
    };

    /// <summary>
    /// Backed by byte, so each result code must fit in 0..255. The 0x000a/0x000b style literals are
    /// still single-byte values. A received code with no member still casts without error.
    /// </summary>
    public enum l2capCocConnectionResult : byte
    {
        /**
        * @brief Connection successful
        */
        sl_bt_l2cap_connection_successful = 0x0000,
        /**
        * @brief Connection refused - LE_PSM not supported
        */
        sl_bt_l2cap_le_psm_not_supported = 0x0002,
        /**
        * @brief Connection refused – no resources available
        */
        sl_bt_l2cap_no_resources_available = 0x0004,
        /**
        * @brief Connection refused – insufficient authentication
        */
        sl_bt_l2cap_insufficient_authentication = 0x0005,
        /**
        * @brief Connection refused – insufficient authorization
        */
        sl_bt_l2cap_insufficient_authorization = 0x0006,
        /**
        * @brief Connection refused – insufficient encryption key size
        */
        sl_bt_l2cap_insufficient_encryption_key_size = 0x0007,
        /**
        * @brief Connection refused – insufficient encryption
        */
        sl_bt_l2cap_insufficient_encryption = 0x0008,
        /**
        * @brief Connection refused – Invalid Source CID
        */
        sl_bt_l2cap_invalid_source_cid = 0x0009,
        /**
        * @brief Connection refused – Source CID already allocated
        */
        sl_bt_l2cap_source_cid_already_allocated = 0x000a,
        /**
        * @brief Connection refused – unacceptable parameters
        */
        sl_bt_l2cap_unacceptable_parameters = 0x000b
    };

    /// <summary>
    /// The 0x0182 status named below does not fit in a byte, which is why status is a 4-byte uint.
    /// With Pack = 1 it starts at offset 1, right after sid.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_advertiser_periodic_advertising_status_t
    {
        /**
         * @brief Advertising set ID
         */
        public byte sid;
        /**
         * @brief Enabling or disabling the periodic advertising succeeded or failed. Values:
         *   - <b>bg_err_success (0)  </b>Periodic advertising is successfully enabled or disabled.
         *   - <b>bg_err_invalid_param (0x0182)  </b>For setting the PHYs the following values are not valid:
                \li #sl_bt_gap_phy_1m
                \li #sl_bt_gap_phy_coded
                \li #sl_bt_gap_phy_1m_and_coded.
                <br>The  maximum interval is less than the minimum or it is not in the range  from 0x06 (7.5  ms) to 0xFFFF (81919.875 ms). Only  if the PHY is #sl_bt_gap_phy_coded interval step  of 0.625 ms must be used i.e. values 0x08, 0x0A, 0x0C, 0x0E, 0x10  and 0x12 are not valid for the coded PHY.         
         */
        public uint status;
    };

    /// <summary>
    /// The address sits between two single-byte fields. Its marshalled size fixes where addressType
    /// and bonding fall, so its type must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_advertiser_scan_request_t
    {
        /**
         * @brief Handle of the advertising set that received the scan request.
         */
        public byte handle;
        /**
         * @brief Bluetooth address of the scanner. Address type given in @p address_type.
         */
        public bd_addr address;
        /**
         * @brief Address type of the scanner's address given in @p address. Values:
         * - <b>0:</b> Public device address
         * - <b>1:</b> Random device address
         */
        public byte addressType;
        /**
         * @brief Bonding handle of the bonded peer device. If the device is not bonded, value is set to #SM_BONDING_INVALID_HANDLE constant.
         * >>>See a list of <a href="../soc-ble-security/sm.html#error-codes">Bluetooth error codes</a>.
         */
        public byte bonding;
    };

    /// <summary>
    /// One byte on the wire, so marshalling this struct reads or writes exactly one byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_advertiser_timeout_t
    {
        /**
         * @brief Handle of the advertising set that has finished its advertising cycles.
         */
        public byte handle;
    };

    /// <summary>
    /// The reason comes before the connection handle: reason fills offsets 0-1 and the handle is at
    /// offset 2. Swapping them would misread both.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_connection_closed_t
    {
        /**
        * @brief This is the connection close reason in form of HCI error code
        */
        public ushort reason;
        /**
        * @brief Connection handle
        */
        public byte connection;
    };

    /// <summary>
    /// Field order is wire order. The address leads, so the single-byte fields after it are offset
    /// by the address's marshalled size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_connection_opened_t
    {
        /**
        * @brief Remote device address. Address type specified in @p address_type.
        */
        public bd_addr address;
        /**
        * @brief Address type of the remote device given in @p address
        */
        public byte addressType;
        /**
        * @brief Master/slave role of local device in this connection. Values:
        *   - <b>0:</b> Slave
        *   - <b>1:</b> Master
        */
        public byte master;
        /**
        * @brief Handle for new connection.
        */
        public byte connection;
        /**
        * @brief If the connection is bonded, this field contains bonding handle. If the connection is not bonded, value is set to #SM_BONDING_INVALID_HANDLE constant. Please refer to Bluetooth SM API documentation.
        */
        public byte bonding;
        /**
        * @brief Advertising set handle providing @p bonding information.
        */
        public byte advertiser;
    };

    /// <summary>
    /// Worked units, per the field comments: interval 24 gives 24 × 1.25 ms = 30 ms, and timeout
    /// 100 gives 100 × 10 ms = 1 s. latency counts whole intervals, so latency 4 at a 30 ms
    /// interval allows skipping up to 120 ms. With Pack = 1 the ushort interval starts at offset 1,
    /// not 2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_connection_parameters_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
        /**
        * @brief Connection interval, Time = Value x 1.25 ms
        */
        public ushort interval;
        /**
        * @brief Peripheral latency, in number of intervals
        */
        public ushort latency;
        /**
        * @brief Supervision timeout, Time = Value x 10 ms
        */
        public ushort timeout;
        /**
         * @brief The connection mode. Values:
        * - \ref CONNECTION_MODE_NORMAL (0) – normal connection mode
        * - \ref CONNECTION_MODE_TUNING (1) – tuning mode. LE link does not enter sleep in tuning mode so it can be used to measure radio timing signals.
        */
        public ConnectionSecurity securityMode;
        /**
        * @brief Maximum payload that slave can receive in a PDU.
        */
        public ushort txsize;
    };

    /// <summary>
    /// phy holds one of the listed values (1, 2 or 4), not a combination of them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_connection_phy_status_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief Current active PHY for the connection. Values:
         * - 1: 1M PHY. See #sl_bt_gap_phy_1m.
         * - 2: 2M PHY. See #sl_bt_gap_phy_2m.
         * - 4: Coded PHY with S=8 (125 kbit/s). See #sl_bt_gap_phy_coded.
         */
        public byte phy;
    };

    /// <summary>
    /// features is a bitmask carried in a variable-length field. Test bits by index: bit 8 lies in
    /// the second byte, bit 0 of that byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_connection_remote_used_features_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief This is a bitmask indicating the LE features that are active in the
         * connection. See \ref SL_BT_LL_FEATURE_MASK. With this callback,
         * only the following bits can be potentially set:
         *  - SL_BT_LL_FEATURE_MASK_LE_DATA_LENGTH_EXT (bit 5)
         *  - SL_BT_LL_FEATURE_MASK_LE_2M_PHY          (bit 8)
         *  - SL_BT_LL_FEATURE_MASK_LE_CODED_PHY       (bit 11)
         */
        public uint8array features;
    };

    /// <summary>
    /// The status is 2 bytes and comes first, ahead of the 1-byte handle. Sample count is in bytes,
    /// so I/Q pairs = length / 2. A raw sample of 127 means 1.0 and -64 means about -0.504.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_cte_receiver_connection_iq_report_t
    {
        /**
         * @brief Packet status. Values:
         * - 0x0 – CRC OK.
         * - 0x1 – CRC OK, sequencer did not sample all requested CTE antenna
         *         switching & sampling slots may be incomplete.
         * - 0x2 – CTE OK, but the payload differs from the direction finding
         *         capture configuration (bgapi_cte_receiver_config_flag_t).
         * - 0x3 – CTE OK, but CRC failed.
         * - 0x4 – CTE OK, but CTE type differs from requested CTE type.
         * - 0x5 – CTE OK, but CTE requested, although connection is in extended
         *         advertising connectable mode.
         * - 0x6 – CTE OK, but no antenna switching& sampling timeslots were not
         *         available.
         * - 0x7 – Insufficient resources to obtain IQ sample.
         * - 0x8 – Unexpected error.
         * - 0x9 – Successfully obtained IQ sample, but CTE has bad PDU content.
         * - 0xA – CTE OK, but peripheral used different antenna array size than
         *         what was requested to central. <i>Reason for this can be
         *         different feature exchange bits between peripheral and
         *         central.</i>
         * - 0xB – CTE OK, but did not capture interval of 16, antenna array size
         *         was not supplied on peripheral/receive side.
         * - Any other value – Reserved for future use.
         */
        public ushort status;
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief Received PHY layer. Values:
         * - 0x1  – 1M PHY.
         * - 0x2  – 2M PHY.
         * - 0x4  – Coded PHY with S=8 (125 kbit/s).
         * - 0x10 - Reserved for future.
         */
        public byte phy;
        /**
         * @brief Data channel index. Values: 0 - 36, see @ref ble_index.
         */
        public byte channel;
        /**
         * @brief RSSI of the CTE
         */
        public sbyte rssi;
        /**
         * @brief Antenna ID used to received the CTE
         */
        public byte rssiAntennaId;
        /**
         * @brief CTE Type.Values:
         * - 0x0 – AoA Constant Tone Extension.
         * - 0x1 – AoD Constant Tone Extension with 1 us slots.
         * - 0x2 – AoD Constant Tone Extension with 2 us slots.
         * - Any other value – Reserved for future use.
         */
        public byte cteType;
        /**
         * @brief Slot durations, Values:
         * - 1 – Switching and sampling slots are 1 us each.
         * - 2 – Switching and sampling slots are 2 us each.
         * - Any other value – Reserved for future use.
         */
        public byte slotDurations;
        /**
         * @brief Running counter of the received packet.
         */
        public ushort eventCounter;
        /**
         * @brief IQ samples. The I & Q values are a 8-bit, fixed point (-127...127) representation of the received I & Q values (actual value is 1/127 times this value).
         * Note that this length is specified in bytes.
         */
        public uint8array samples;
    };

    /// <summary>
    /// This connectionless report carries a 2-byte sync handle where the connection report has a
    /// 1-byte connection and a phy byte. Later offsets differ between the two, so one layout cannot
    /// stand in for the other.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_cte_receiver_connectionless_iq_report_t
    {
        /**
         * @brief Packet status. Values:
         * - 0x0 – CRC OK.
         * - 0x1 – CRC OK, sequencer did not sample all requested CTE antenna
         *         switching & sampling slots may be incomplete.
         * - 0x2 – CTE OK, but the payload differs from the direction finding
         *         capture configuration (bgapi_cte_receiver_config_flag_t).
         * - 0x3 – CTE OK, but CRC failed.
         * - 0x4 – CTE OK, but CTE type differs from requested CTE type.
         * - 0x6 – CTE OK, but no Antenna switching & sampling timeslots were not
         *         available.
         * - 0x7 – Insufficient resources to obtain IQ sample.
         * - 0x8 – Unexpected error.
         * - 0x9 – Successfully obtained IQ sample, but CTE has bad.
         * - 0xA – CTE OK, but peripheral used different antenna array size than what was requested to
         *         central. Reason for this can be different feature exchange
         *         bits between peripheral and central.
         * - 0xB – CTE OK, but did not capture interval of 16.
         * antenna array size was not supplied on peripheral/receive side.
         * - Any other value – Reserved for future use.
         */
        public ushort status;
        /**
         * @brief SYNC handle for periodic advertising train
         */
        public ushort sync;
        /**
         * @brief Data channel index. Values: 0 - 36, see @ref ble_index.
         */
        public byte channel;
        /**
         * @brief RSSI of the CTE
         */
        public sbyte rssi;
        /**
         * @brief Antenna ID used to received the CTE
         */
        public byte rssiAntennaId;
        /**
         * @brief CTE Type.
         */
        public byte cteType;
        /**
         * @brief Slot durations, Values:
         * - 1 – Switching and sampling slots are 1 us each.
         * - 2 – Switching and sampling slots are 2 us each.
         * - Any other value – Reserved for future use.
         */
        public byte slotDurations;
        /**
         * @brief Running counter of the received packet.
         */
        public ushort eventCounter;
        /**
         * @brief IQ samples. The I & Q values are a 8-bit, fixed point (-127...127) representation of the received I & Q values (actual value is 1/127 times this value).
         * Note that this length is specified in bytes.
         */
        public uint8array samples;
    };

    /// <summary>
    /// Same as the connectionless layout minus the sync field. channel therefore directly follows
    /// status, at offset 2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_cte_receiver_dtm_iq_report_t
    {
        /**
         * @brief Packet status. Values:
         * - 0x0 – CRC OK.
         * - 0x1 – CRC OK, sequencer did not sample all requested CTE antenna
         *         switching & sampling slots may be incomplete.
         * - 0x2 – CTE OK, but the payload differs from the direction finding
         *         capture configuration (bgapi_cte_receiver_config_flag_t).
         * -0x3 – CTE OK, but CRC failed.
         * - 0x4 – CTE OK, but CTE type differs from requested CTE type.
         * - 0x6 – CTE OK, but no Antenna switching & sampling timeslots were not
         *         available.
         * - 0x7 – Insufficient resources to obtain IQ sample.
         * - 0x8 – Unexpected error.
         * - 0x9 – Successfully obtained IQ sample, but CTE has bad PDU content.
         * - 0xA – CTE OK, but peripheral used different antenna array size than what was requested to central.
         * Reason for this can be different feature exchange bits between peripheral and central.
         * - 0xB – CTE OK, but did not capture interval of 16, antenna array size
         * was not supplied on peripheral/receive side.
         * - Any other value – Reserved for future use.
         */
        public ushort status;
        /**
         * @brief Data channel index. Values: 0 - 36, see @ref ble_index.
         */
        public byte channel;
        /**
         * @brief RSSI of the CTE
         */
        public sbyte rssi;
        /**
         * @brief Antenna ID used to received the CTE
         */
        public byte rssiAntennaId;
        /**
         * @brief CTE Type.
         */
        public byte cteType;
        /**
         * @brief Slot durations, Values:
         * - 1 – Switching and sampling slots are 1 us each.
         * - 2 – Switching and sampling slots are 2 us each.
         * - Any other value – Reserved for future use.
         */
        public byte slotDurations;
        /**
         * @brief Running counter of the received packet.
         */
        public ushort eventCounter;
        /**
         * @brief IQ samples. The I & Q values are a 8-bit, fixed point (-127...127) representation of the received I & Q values (actual value is 1/127 times this value).
         * Note that this length is specified in bytes.
         */
        public uint8array samples;
    };

    /// <summary>
    /// The address type and PHY are typed enums here, whereas sibling reports use raw bytes. Their
    /// marshalled size comes from the enums' underlying types, so changing either enum's base type
    /// shifts every later field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_cte_receiver_valmerix_iq_report_t
    {
        /**
         * @brief Packet status. Values:
         * - 0x0 – CRC OK.
         * - 0x1 – CRC OK, sequencer did not sample all requested CTE antenna
         *         switching & sampling slots may be incomplete.
         * - 0x2 – CTE OK, but the payload differs from the direction finding
         *         capture configuration (bgapi_cte_receiver_config_flag_t).
         * - 0x3 – CTE OK, but CRC failed.
         * - 0x4 – CTE OK, but CTE type differs from requested CTE type.
         * - 0x6 – CTE OK, but no Antenna switching & sampling timeslots were not available.
         * - 0x7 – Insufficient resources to obtain IQ sample.
         * - 0x8 – Unexpected error.
         * - 0x9 – Successfully obtained IQ sample, but CTE has bad.
         * - 0xA – CTE OK, but peripheral used different antenna array size than
         *           what was requested to central. Reason for this can be different
         *           feature exchange bits between peripheral and central.
         * - 0xB – CTE OK, but did not capture interval of 16, antenna array size
         *           was not supplied on peripheral/receive side.
         * - Any other value – Reserved for future use.
         */
        public ushort status;
        /**
         * @brief Periodic advertising sender device address
         */
        public bd_addr address;
        /**
         * @brief Periodic advertising sender device address type. Values:
         * - <b>0:</b>               Public device
         * - <b>1:</b>               Random static device
         * - <b>Others:</b>          Reserved
         */
        public AddressType addressType;
        /**
         * @brief Received PHY layer. Values:
         * - SL_BT_GAP_PHY_1M  (1) – 1M PHY.
         * - SL_BT_GAP_PHY_2M  (2)  – 2M PHY.
         * - SL_BT_GAP_PHY_CODED  (4)  – Coded PHY with S=8 (125 kbit/s).
         * - 0x10              - Reserved for future.
         */
        public PHYType phy;
        /**
         * @brief Data channel index. Values: 0 - 36, see @ref ble_index.
         */
        public byte channel;
        /**
         * @brief RSSI of the CTE
         */
        public sbyte rssi;
        /**
         * @brief Antenna ID used to received the CTE
         */
        public byte rssiAntennaId;
        /**
         * @brief CTE Type.Values:
         * - 0x0 – AoA Constant Tone Extension.
         * - 0x1 – AoD Constant Tone Extension with 1 us slots.
         * - 0x2 – AoD Constant Tone Extension with 2 us slots.
         * - Any other value – Reserved for future use.
         */
        public byte cteType;
        /**
         * @brief Slot durations, Values:
         * - 1 – Switching and sampling slots are 1 us each.
         * - 2 – Switching and sampling slots are 2 us each.
         * - Any other value – Reserved for future use.
         */
        public byte slotDurations;
        /**
         * @brief Running counter of the received packet.
         */
        public ushort eventCounter;
        /**
         * @brief IQ samples. The I & Q values are a 8-bit, fixed point (-127...127)
         * representation of the received I & Q values (actual value is 1/127 times this value).
         * Note that this length is specified in bytes.
         */
        public uint8array samples;
    };

    /// <summary>
    /// Codes fall in two bands, 0x00xx and 0x01xx. A plain ushort comparison is needed; neither
    /// band is a member of any enum here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_dfu_boot_failure_t
    {
        /**
         * @brief The reason of failure. Value:
         * - 0x0001: Timeout
         * - 0x0002: Bad metadata
         * - 0x0003: Insufficient memory
         * - 0x0004: Unsupported storage service
         * - 0x0101: Reserved
         * - 0x0102: Pipe open failure
         * - 0x0103: Blank header
         * - 0x0104: Invalid header checksum
         * - 0x0105: Scratch erase failure
         * - 0x0106: Copy data failure
         * - 0x0107: Program header failure
         * - 0x0108: Program trailer failure
         * - 0x0109: Upgrade failure
         * - 0x0110: Incompatible Gecko Bootloader. This error code will be
         *           issued if the Gecko Bootloader does not have the compatibility
         *           fix for upgrading the application.
         */
        public ushort reason;
    };

    /// <summary>
    /// A 4-byte packed version, kept raw so that no decoding is done at marshalling time.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_dfu_boot_t
    {
        /**
         * @brief The version of the new application that is enabled for booting. Value:
         * - 0x1056 – This value is equal to 1.0.56 (17 bits for major & minor and
         *            15 bits for patch).
         */
        public uint version;
    };

    /// <summary>
    /// The characteristic properties byte is a bitmask. For example 0x12 = Read (0x02) + Notify
    /// (0x10). Test each bit separately rather than comparing for equality.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_characteristic_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief GATT characteristic handle.
         */
        public ushort characteristic;
        /**
         * @brief Characteristic properties as defined in Bluetooth Core specification. Values:
         * - <b>0x01 = Broadcast</b>
         * - <b>0x02 = Read</b>
         * - <b>0x04 = Write without response</b>
         * - <b>0x08 = Write</b>
         * - <b>0x10 = Notify</b>
         * - <b>0x20 = Indicate</b>
         * - <b>0x40 = Authenticated </b>
         * - <b>0x80 = Extended properties</b>
         */
        public byte properties;
        /**
         * @brief UUID of the characteristic. Limited to 16-bit UUIDs at this time.
         */
        public uint8array uuid;
    };

    /// <summary>
    /// Only the four opcodes listed appear in this event. offset gives the position of value within
    /// the whole characteristic, so a value of length n at offset k covers bytes k to k+n-1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_characteristic_value_t
    {
        /**
         * @brief Connection Handle
         */
        public byte connection;
        /**
         * @brief GATT characteristic handle. This is the handle that identifies where the value was received and can be read from remote GATT Server’s database
         */
        public ushort characteristic;
        /**
         * @brief Type of actual GATT procedure. Values defined in @ref att_opcode
         * - <b>0x12  sl_bt_gatt_write_request</b>
         * - <b>0x1b  sl_bt_gatt_handle_value_notification</b>
         * - <b>0x1d  sl_bt_gatt_handle_value_indication</b>
         * - <b>0x52  sl_bt_gatt_write_command</b>
         */
        public attOpcode attOpcode;
        /**
         * @brief Value is received starting from this offset of the characteristic value
         */
        public ushort offset;
        /**
         * @brief Received value
         */
        public uint8array value;
    };

    /// <summary>
    /// The descriptor handle is 2 bytes at offset 1, directly after the 1-byte connection.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_descriptor_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief GATT descriptor handle.
         */
        public ushort descriptor;
        /**
         * @brief UUID of the descriptor. Limited to 16-bit UUIDs at this time.
         */
        public uint8array uuid;
    };

    /// <summary>
    /// Unlike the characteristic value event, there is no opcode byte here: offset immediately
    /// follows the descriptor handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_descriptor_value_t
    {
        /**
         * @brief Connection Handle.
         */
        public byte connection;
        /**
         * @brief GATT descriptor handle. This is the handle that identifies where the value was received and can be read from remote GATT Server’s database.
         */
        public ushort descriptor;
        /**
        * @brief Value is received starting from the @p offset offset of the descriptor value.
        */
        public ushort offset;
        /**
         * @brief Received descriptor value.
         */
        public uint8array value;
    };

    /// <summary>
    /// The field comment gives a minimum of 23. With 3 bytes of overhead that leaves 20 bytes of
    /// payload per notification at MTU 23, and 244 at MTU 247.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_mtu_exchanged_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief Negotiated ATT MTU size. Minimum is 23 and maximum depends on configuration (see \ref sl_bt_cfg_gattdb_t::max_mtu).
         */
        public ushort mtu;
    };

    /// <summary>
    /// Result 0 means success. Any other value is an error code drawn from several families, so it
    /// is not stored as a single enum.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_procedure_completed_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief Result code. 0 for success, non-zero for error codes.
         *   - <b>0: </b> GATT procedure successful.
         *   - For other return values see <a href="../error-codes.html#platform">Platform error codes</a>, <a href="../error-codes.html#bluetooth">Bluetooth error codes (BGAPI)</a> and <a href="../error-codes.html#att">Bluetooth ATT error codes</a>.
         */
        public ushort result;
    };

    /// <summary>
    /// Per the offset note, the payload limit is ATT_MTU - 3: with MTU 23 at most 20 bytes fit in
    /// one notification or indication.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_server_attribute_value_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief ATT handle of the attribute value that was written or read by the client. NOTE: This is not the GATT database handle used in the local GATT database.
         */
        public ushort attribute;
        /**
         * @brief Type of GATT procedure that caused this event. Values defined in @ref att_opcode.
         * - <b>0x12  sl_bt_gatt_write_request</b>
         * - <b>0x16  sl_bt_gatt_prepare_write_request</b>
         * - <b>0x0a  sl_bt_gatt_read_request</b>
         * - <b>0x0c  sl_bt_gatt_read_blob_request (reading characteristic value)</b>
         */
        public attOpcode attOpcode;
        /**
         * @brief Value offset for which the new attribute value applies to or the value
         *   offset in the read request. NOTE: when sending notification or indication it has to be taken into account how much
         *   data can fit into one packet with currently negotiated MTU size!
         * - Max. notification data size = ATT_MTU - 3
         * - Max. indication data size = ATT_MTU - 3
         */
        public ushort offset;
        /**
         * @brief Attribute value
         */
        public uint8array value;
    };

    /// <summary>
    /// clientConfigFlags only means something when statusFlags reports a configuration change. For
    /// an indication confirmation it must be ignored.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_server_characteristic_status_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief GATT characteristic handle. This is the handle that can be read from local GATT database
         */
        public ushort characteristic;
        /**
         * @brief Describes whether this event notifies that client configuration was changed or if a
         * confirmation was received for an indication. Values:
         * - <b>0: Client characteristic configuration changed </b>
         * - <b>1: Confirmation for indication </b>
         */
        public CharacteristicStatusFlag statusFlags;
        /**
         * @brief This is valid when @p status_flags is 0, ignored otherwise. Values:
         * - <b>0:  </b>Notifications and indications are both disabled
         * - <b>1:  </b>Notifications enabled
         * - <b>2:  </b> Indications enabled
         * >>> Please refer to enum sl_bt_gatt_client_config_flag_t
         */
        public ClientConfiguration clientConfigFlags;
        /**
         * @brief Do not use, for future compatibility only
         */
        public ushort client_config;
    };

    /// <summary>
    /// Result 0 means the prepared writes were applied. Other values are ATT error codes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_server_execute_write_completed_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief Result code. 0 for success, non-zero for error codes.
         *   - <b>0: </b> successful
         *   - For other values, see <a href="../error-codes.html#att">Bluetooth ATT error codes</a>.
         */
        public ushort result;
    };

    /// <summary>
    /// Single-byte event: the whole payload is the connection handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_server_indication_timeout_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
    };

    /// <summary>
    /// This event has no value field, because the request asks the host to supply the data starting
    /// at offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_server_user_read_request_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief GATT characteristic handle.
         */
        public ushort characteristic;
        /**
         * @brief Attribute opcode of the request. Values defined in @ref att_opcode
         * - <b>0x0a  sl_bt_gatt_read_request</b>
         * - <b>0x0c  sl_bt_gatt_read_blob_request (reading characteristic value)</b>
         */
        public attOpcode attOpcode;
        /**
         * @brief Reading the characteristic starting from this offset.
         */
        public ushort offset;
    };

    /// <summary>
    /// Only write request and prepare write request arrive here. For a prepared write, offset
    /// places the value within the pending long value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_server_user_write_request_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief GATT characteristic handle
         */
        public ushort characteristic;
        /**
         * @brief Type of GATT procedure. Values:
         * <b>0x12  sl_bt_gatt_write_request</b>
         * <b>0x16  sl_bt_gatt_prepare_write_request</b>
         */
        public attOpcode attOpcode;
        /**
         * @brief Written value starts at this offset.
         */
        public ushort offset;
        /**
         * @brief Received value
         */
        public uint8array value;
    };

    /// <summary>
    /// The service handle is declared as uint, 4 bytes, unlike the 2-byte characteristic and
    /// descriptor handles. The uuid therefore starts at offset 5.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_gatt_service_t
    {
        /**
         * @brief Connection handle
         */
        public byte connection;
        /**
         * @brief GATT service handle.
         */
        public uint service;
        /**
         * @brief UUID of the service (e.g. 0x2800 for GATT Primary Service)
         */
        public uint8array uuid;
    };

    /// <summary>
    /// A reason of 0x0000, 0x0013, 0x0016 or 0x0022 marks an expected disconnect. Other values are
    /// error codes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_l2cap_coc_channel_disconnected_t
    {
        /**
         * @brief Connection handle.
         */
        public byte connection;
        /**
         * @brief Local Channel ID.
         */
        public ushort cid;
        /**
         * @brief Connection reason. Disconnections are usually expected:
         * - 0x0000 Disconnected by local host
         * - 0x0013 Disconnected by remote device
         * - 0x0016 Connection terminated by local host
         * - 0x0022 LMP response timeout/LL response timeout (LSTO)
         * >>> For other values, see <a href="../error-codes.html#platform">Platform error codes</a> and <a href="../error-codes.html#hci">Bluetooth stack errors (BGAPI)</a>
         */
        public ushort reason;
    };

    /// <summary>
    /// An mtu or mps of zero means no renegotiation was requested. Of flags, only bit 0 is
    /// described.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_l2cap_coc_connection_request_t
    {
        /**
         * @brief Connection handle.
         */
        public byte connection;
        /**
         * @brief The LE_PSM to which the peer wants to connect.
         */
        public ushort lePsm;
        /**
         * @brief The source Channel ID.
         */
        public ushort sourceCid;
        /**
         * @brief If not 0, the peer wants to negotiate a new MTU size.
         */
        public ushort mtu;
        /**
         * @brief If not 0, the peer wants to negotiate a new MPS size.
         */
        public ushort mps;
        /**
         * @brief The initial number of credits that the peer will have. That is the number of incoming packets the user can receive without having to respond with . If this field is not zero then the peer will start the channel in LE flow control mode.
         */
        public ushort initialCredit;
        /**
         * @brief This value has a meaning only in enhanced LE data channel connections. 
         Otherwise it is always 0. 
         Bit 0 is set if the source device has additional channels to open, 
         that will allow it to receive up to 5*MPS more data at this time.
         */
        public byte flags;
    };

    /// <summary>
    /// destinationCid and mps are only valid on a successful result, so read l2capErrorcode before
    /// using them. An initialCredit of zero means sending must wait for a credit event.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_l2cap_coc_connection_response_t
    {
        /**
         * @brief Connection handle.
         */
        public byte connection;
        /**
         * @brief The newly assigned destination Channel ID. Only valid if the result field is sl_bt_l2cap_connection_successful.
         */
        public ushort destinationCid;
        /**
         * @brief The local source Channel ID that was previously allocated in a call to \ref sl_bt_l2cap_coc_open_channel or \ref sl_bt_l2cap_coc_send_connection_request.
         */
        public ushort sourceCid;
        /**
         * @brief The peer’s newly accepted MTU size. If 0, no negotiation took place and the MPS value is the MTU value. Only valid if the result field is sl_bt_l2cap_le_psm_not_supported .
         */
        public ushort mtu;
        /**
         * @brief The peer’s newly accepted MPS size. Only valid if the result field is sl_bt_l2cap_connection_successful. 0 is an error.
         */
        public ushort mps;
        /**
         * @brief The initial number of credits that the peer will have. That is the number of packets the user will be able to send without having to wait for any flow control credits. If set to 0, the user must wait for an event of type sl_bt_l2cap_evt_coc_le_flow_control_credit_t before it is possible to send something.
         */
        public ushort initialCredit;
        /**
         * @brief The connection result. Values:
         * - sl_bt_l2cap_connection_successful,
         * - sl_bt_l2cap_le_psm_not_supported,
         * - sl_bt_l2cap_no_resources_available,
         * - sl_bt_l2cap_insufficient_authentication,
         * - sl_bt_l2cap_insufficient_authorization,
         * - sl_bt_l2cap_insufficient_encryption_key_size, sl_bt_l2cap_insufficient_encryption,
         * - sl_bt_l2cap_invalid_source_cid,
         * - sl_bt_l2cap_source_cid_already_allocated,
         * - sl_bt_l2cap_unacceptable_parameters
         */
        public l2capCocConnectionResult l2capErrorcode;
    };

    /// <summary>
    /// data holds one received chunk on channel cid, and its length comes from the field itself.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_l2cap_coc_data_t
    {
        /**
         * @brief Connection handle.
         */
        public byte connection;
        /**
         * @brief Channel ID.
         */
        public ushort cid;
        /**
         * @brief Data received.
         */
        public uint8array data;
    };

    /// <summary>
    /// Credits are added to the channel's sending allowance. Each one permits one more packet.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_l2cap_coc_le_flow_control_credit_t
    {
        /**
         * @brief Connection handle.
         */
        public byte connection;
        /**
         * @brief Local Channel ID.
         */
        public ushort cid;
        /**
         * @brief Number of credits received.
         */
        public ushort credits;
    };

    /// <summary>
    /// The reason takes 0, 1 or 2 as listed, and cid applies only when relevant to the rejection.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_l2cap_command_rejected_t
    {
        /**
         * @brief Connection handle.
         */
        public byte connection;
        /**
         * @brief CID involved in the rejection, if applicable.
         */
        public ushort cid;
        /**
         * @brief The reason the command was rejected:
         * - 0: Command not understood
         * - 1: Signalling MTU exceeded
         * - 2: Invalid CID in request
         */
        public ushort reason;
    };

    /// <summary>
    /// All counters are 4-byte uints, so the description field starts at offset 24. It is declared
    /// without public, so code outside this struct cannot read it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_memory_profiler_ram_usage_entry_t
    {
        /**
        * @brief Depth of reporting entry in the profiler database
        */
        public uint depth;
        /**
        * @brief Total size of allocations within the entry depthly as well as its subentries.
        */
        public uint deptotalSizeth;
        /**
        * @brief Number of allocations within the entry depthly as well as its subentries.
        */
        public uint numAllocations;
        /**
        * @brief Number of failed allocations within the entry depthly as well as its subentries
        */
        public uint numFailedAllocations;
        /**
        * @brief Number of bytes allocated within the entry depthly as well as its subentries.
        */
        public uint bytesAllocated;
        /**
        * @brief Number of bytes peak allocated within the entry depthly as well as its subentries.
        */
        public uint peakBytesAllocated;
        /**
        * @brief Description of allocation consumer

        * Provide the description of allocation source or context depthly as well as its
        */
        uint8array description;
    };

    /// <summary>
    /// packetType packs flags into bits 0-4 and a 2-bit data status into bits 5-6. The data status
    /// is (packetType &gt;&gt; 5) &amp; 0x03; for example 0x20 gives 1, meaning more data is to
    /// come.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_scanner_scan_report_t
    {
        /**
         * @brief Packet type. This is a bit field which uses the following bits:
         * - Bit 0 <b>'Connectable advertising':</b>  advertising packet indicates that the physical transport is connectable (the advertiser will accept connection requests)
         * - Bit 1 <b>'Scannable advertising':</b> advertising packet indicates that the physical transport is scannable (the advertiser will reply to scan requests)
         * - Bit 2 <b>'Directed advertising':</b>advertising packet indicates that the advertiser attempted to target a specific scanner (advertising packet contains the Directed Device field)
         * - Bit 3 <b>'Scan Response':</b>  packet is a Scan Response packet from advertiser (the Advertising or Periodic Advertising data is sent in a second BLE packet)
         * - Bit 4 <b>'Legacy advertising':</b> advertising packet uses the legacy advertising format (!) (advertising data is maximum 31 bytes, but multiple packets can sent back to back)
         * - Bit 5 <b>'Data Status':</b> bit 5-6 is used to indicate the scannable data status:
         *   - 0 : Data is complete
         *   - 1: Data is incomplete, more data to come
         *   - 2: data truncated, no more to come
         *   - 3 : Reserved
         */
        public byte packetType;
        /**
         * @brief Bluetooth address of the remote device. The type of the address is defined in address_type parameter.
         */
        public bd_addr address;
        /**
         * @brief Address type of the remote device. See the supported address types \ref sl_bt_gap_address_type_t
         */
        public byte addressType;
        /// <summary>
        /// Bonding handle of the advertiser when it is bonded.
        /// </summary>
        public byte bonding;
        /// <summary>
        /// The two PHY fields are typed enums; their underlying size fixes the offsets of all the
        /// fields that follow.
        /// </summary>
        public PHYType primaryPhy;
        public PHYType secondaryPhy;
        public byte advistisingId;
        /// <summary>
        /// txPower and rssi are signed, so values above 127 read as negative dBm.
        /// </summary>
        public sbyte txPower;
        public sbyte rssi;
        public byte channel;
        /// <summary>
        /// This 2-byte field comes before data, so data starts after it.
        /// </summary>
        public ushort periodicInterval;
        /**
         * @brief Advertising or scan response data. Format for extended advertising data and AD structures is defined in Bluetooth 5 core specification Volume 3 Part C sections 11 and 8.
         */
        public uint8array data;
    };

    /// <summary>
    /// securityMode uses the ConnectionSecurity enum, also used in the connection parameters event.
    /// Its underlying size therefore affects both layouts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sm_bonded_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
        /**
         * @brief Bonding handle of the new bonding.
         */
        public byte bonding;
        /**
         * @brief The security model of the bonded connection. Values:
         * - <b>0: </b> default security mode before any bondings exist.
         * - <b>1: </b> Mode 1 level 1: No security.
         * - <b>2: </b> Mode 1 level 2: Unauthenticated pairing with encryption or better.
         * - <b>3: </b> Mode 1 level 3: Authenticated pairing with encryption.
         * - <b>4: </b> Mode 1 level 4: Authenticated LE Secure Connections pairing with encryption using a 128-bit strength encryption key.
         * - <b>5: </b> Reserved.
         * - <b>6: </b> Connection mode used for tuning the connection parameter without the Bluetooth stack limiting the sleep.
         */
        public ConnectionSecurity securityMode;
    };

    /// <summary>
    /// The failure reason is a 2-byte platform status code, not an SM-specific enum.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sm_bonding_failed_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
        /**
         * @brief Platform status code indicating failure reason.
         */
        public ushort reason;
    };

    /// <summary>
    /// The bonding handle is echoed to the confirm call, so keep it unchanged.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sm_confirm_bonding_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
        /**
         * @brief Bondingform handle provided for sl_bt_sm_bonding_confirm() function
         */
        public byte bondingHandle;
    };

    /// <summary>
    /// The passkey is ASCII digits packed little-endian into a uint, not a numeric value. Obtain
    /// the text by reading its bytes in order, not from passkey.ToString().
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sm_confirm_passkey_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
        /**
         * @brief Passkey to be displayed. The passkey has 6 digits. Encoded as ASCII characters in little endian. For example, the passkey "123456" would be encoded as the uint32 value 0x36353433.
         */
        public uint passkey;
    };

    /// <summary>
    /// addressType is a typed enum here but a raw byte in the advertiser and scanner events.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sm_list_bonding_entry_t
    {
        /**
         * @brief Bonding handle
         */
        public byte bonding;
        /**
         * @brief Bluetooth address of bonding. Number of bytes defined in address_type parameter.
         */
        public bd_addr address;
        /**
         * @brief Bluetooth address type. Values:
         * - <b>0: </b> Public device address
         * - <b>1: </b> Random static device address
         */
        public AddressType addressType;
    };

    /// <summary>
    /// The encoding is the same as in the confirm passkey event, so the same byte-wise conversion
    /// applies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sm_passkey_display_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
        /**
         * @brief Passkey to be displayed. The passkey has 6 digits. Encoded as decimal digit ASCII characters in little endian. For example, the passkey "123456" would be encoded as the uint32 value 0x36353433.
         */
        public uint passkey;
    };

    /// <summary>
    /// Single-byte event: the whole payload is the connection handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sm_passkey_request_t
    {
        /**
        * @brief Connection handle
        */
        public byte connection;
    };

    /// <summary>
    /// The reason comes first and the sync handle second, each 2 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sync_closed_t
    {
        /**
         * @brief Reason for periodic advertising sync loss or not able to open sync. See error codes in error code section of BGAPI
         */
        public ushort reason;
        /**
         * @brief SYNC handle
         */
        public ushort sync;
    };

    /// <summary>
    /// dataStatus 1 means more data follows for the same sync, so data must be accumulated until a
    /// status of 0 or 2 arrives.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sync_data_t
    {
        /**
         * @brief Sync handle.
         */
        public ushort sync;
        /**
         * @brief TX Power of the received packet. The transmission strength of the packet measured 1m
         * from the advertiser (unit 1dBm)
         */
        public sbyte txPower;
        /**
         * @brief Received Signal Strength Indication of the packet (unit: dBm)
         */
        public sbyte rssi;
        /**
         * @brief Data received available
         * - 0: Data is complete
         * - 1: Data is incomplete, more data to come
         * - 2: data truncated, no more to come
         * - 3: Reserved
         */
        public byte dataStatus;
        /**
         * @brief The data payload as received from advertiser / master
         */
        public uint8array data;
    };

    /// <summary>
    /// advInterval precedes the bonding byte. Its marshalled size places bonding at the end.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_sync_opened_t
    {
        /**
         * @brief Sync handle.
         */
        public ushort sync;
        /**
         * @brief Advertiser set id
         */
        public byte advSid;
        /**
         * @brief Advertiser address
         */
        public bd_addr address;
        /**
         * @brief Advertiser Address type
         */
        public AddressType addressType;
        /**
         * @brief Advertising PHY used ( 1M PHY (#sl_bt_gap_phy_1m), 2M PHY (#sl_bt_gap_phy_2m) or LE Coded PHY (#sl_bt_gap_phy_coded) )
         */
        public PHYType advPhy;
        /**
         * @brief Interval of periodic advertisements
         */
        public ushort advInterval;
        /// <summary>
        /// Two-byte field that sits between advInterval and bonding. It must stay to keep bonding
        /// at the right offset.
        /// </summary>
        public ushort clockAccuracy;
        /**
         * @brief Bonding status. If bonding does not exist, value is set to #SM_BONDING_INVALID_HANDLE.
         */
        public byte bonding;
    };

    /// <summary>
    /// Stack version fields are four separate ushorts; for example 4.4.3 arrives as major 4, minor
    /// 4, patch 3. bootloader and hash are kept as raw 4-byte values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_system_boot_t
    {
        /**
        * @brief Major release of stack version
        */
        public ushort major;
        /**
        * @brief Minor release of stack version
        */
        public ushort minor;
        /**
        * @brief Patch release of stack version
        */
        public ushort patch;
        /**
        * @brief Build number of stack version
        */
        public ushort build;
        /**
         * @brief This field indicates the version of the bootloader as a 32-bit value. See the \ref _bootloader_t union for details.
         */
        public uint bootloader;
        /**
        * @brief Hardware version
        */
        public ushort hw;
        /**
        * @brief Build hash of the internal SW repository to indicate the exact version of the SW used.
        */
        public uint hash;
    };

    /// <summary>
    /// The data length is either 4 or 8, as the note below states. Bytes 4 to 7, when present, are
    /// reserved.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_system_error_t
    {
        /**
         * @brief Result code that caused the error.
         *   - For return values see <a href="../error-codes.html#platform">Platform error codes</a>,
         *     <a href="../error-codes.html#hal">Hardware abstraction layer (HAL) error codes</a>,
         *     <a href="../error-codes.html#bluetooth">Bluetooth stack errors (BGAPI)</a> and
         *     <a href="../error-codes.html#att">Bluetooth ATT error codes</a>.
         */
        public ushort reason;
        /**
         * @brief Optional data to clarify the meaning of the result code.
         * - Bytes [0,1/2,3]: Where the error occurred. See \ref ErrorCodes_t::ERROR_LOCATION_MASK.
         * - Bytes [0,1/4:2,3]: What caused the error. See \ref ErrorCodes_t::ERROR_CAUSE_MASK.
         * - Bytes [0,1/8:3]: Reserved, must be zero.
         *
         * @note If bRes->data.len = 4: common field (data[0]) + source & cause (data[1]-data[3])\n
         *       If bRes->data.len = 8: common field (data[0]) + source & cause (data[1]-data[3]) + reserved (data[4]-data[7])
         */
        public uint8array data;
    };

    /// <summary>
    /// A bitmask: a value of 5 means signals 0 and 2 were received. Test each bit rather than
    /// comparing for equality.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_system_external_signal_t
    {
        /**
         * @brief Values indicating which external signal(s) was received.
         * Multiple signals are indicated using a bitmask (e.g. signals = 5 => signals
         * 0 and 2 were received). The meaning of the individual bits is defined by the
         * application.
         */
        public uint extsignals;
    };

    /// <summary>
    /// The status is a 2-byte error code with no enum mapping.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_system_hardware_error_t
    {
        /**
         * @brief Error code identifying what error occurred. The application may need to know about this error.
         * See return status error codes in error codes section for details
         */
        public ushort status;
    };

    /// <summary>
    /// Single-byte event identifying the expired timer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_system_soft_timer_t
    {
        /**
         * @brief Timer handle, identifies which timer expired.
         */
        public byte handle;
    };

    /// <summary>
    /// A result of 0 means the command failed. The packet count is always zero in transmit mode.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_test_dtm_completed_t
    {
        /**
         * @brief Whether transmitting complete successfully or not. The test mode must be ended after the test event is received to restore the normal operating mode (e.g. this is needed for enabling the component local Tx and  Rx  APIs again). Values:
         * - <b>0: </b> error, command failed because parameter is out of range or system is in wrong state
         * - <b>Non-zero: </b> ID of the delay timer that expired as requested by the delay timer command
         */
        public ushort result;
        /**
         * @brief Number of received packets found to have CRC / parity errors. This will always be zero for packet transmit mode. To stop the test, use system_reset.
         */
        public ushort numberOfPackets;
    };

    /// <summary>
    /// message is declared without public, so code outside this struct cannot read it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_evt_user_message_to_host_t
    {
        /**
         * @brief Received test_log messages
         */
        uint8array message;
    };
}
