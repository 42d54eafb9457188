using System;
using System.Runtime.InteropServices;

namespace DalviLin.Common
{
    /// <summary>
    /// sl_status_t: 32-bit status returned by every API call.
    /// </summary>
    public enum StatusCode : uint
    {
        SL_STATUS_OK = 0x0000,
        SL_STATUS_FAIL = 0x0001,
        SL_STATUS_WOULD_BLOCK = 0x0009, // No event waiting (non-blocking pop)
    }

    /// <summary>
    /// Variable-length byte array: a length byte followed by up to 255 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct uint8array
    {
        public byte len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] data;

        public byte[] GetData()
        {
            byte[] result = new byte[len];
            if (data != null) Array.Copy(data, result, Math.Min(len, data.Length));
            return result;
        }
    }

    /// <summary>
    /// Bluetooth address, least significant byte first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct bd_addr
    {
        public byte data1;
        public byte data2;
        public byte data3;
        public byte data4;
        public byte data5;
        public byte data6;

        public byte[] GetData()
        {
            return new byte[] { data1, data2, data3, data4, data5, data6 };
        }
    }

    /// <summary>
    /// 128-bit AES key, little endian.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct aes_key_128
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] data;
    }

    /// <summary>
    /// 128-bit UUID, little endian.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct uuid_128
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] data;
    }

    /// <summary>
    /// 16-bit UUID, little endian.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sl_bt_uuid_16_t
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] data;
    }

    /// <summary>
    /// sl_bt_gap_phy_t
    /// </summary>
    public enum PHYType : byte
    {
        le_1M = 0x01,
        le_2M = 0x02,
        le_Coded = 0x04,
    }

    /// <summary>
    /// sl_bt_gap_address_type_t
    /// </summary>
    public enum AddressType : byte
    {
        public_address = 0x00,
        static_address = 0x01,
    }

    /// <summary>
    /// sl_bt_connection_security_t
    /// </summary>
    public enum ConnectionSecurity : byte
    {
        mode1_level1 = 0x00, // No security
        mode1_level2 = 0x01, // Unauthenticated pairing with encryption
        mode1_level3 = 0x02, // Authenticated pairing with encryption
        mode1_level4 = 0x03, // Authenticated Secure Connections pairing with encryption
    }

    /// <summary>
    /// sl_bt_gatt_server_characteristic_status_flag_t
    /// </summary>
    public enum CharacteristicStatusFlag : byte
    {
        client_config = 0x01,
        confirmation = 0x02,
    }

    /// <summary>
    /// sl_bt_gatt_server_client_configuration_t
    /// </summary>
    public enum ClientConfiguration : ushort
    {
        disable = 0x00,
        notification = 0x01,
        indication = 0x02,
    }
}
