using DalviLin.Common;
using System.Runtime.InteropServices;
using System;

namespace DalviLin.Security
{
    public class SecurityManager
    {
        /**
            * @brief Configure which security features are used when bonding.
            * @param[in] flags Flags for setting security options. The value is constructed by performing a bitwise OR
            * operation with the following values:
            *   - 0x00: Bonding requests will be rejected (Bonding is not allowed)
            *   - 0x01: No bonding (Use this setting if only encryption without bonding is needed.)
            *   - 0x02: Legacy pairing allowed with just-works method (not pre-authenticated)
            *   - 0x04: Legacy pairing allowed with MITM protection (it could be passkey or oob method; the key can be
            *   pre-authenticated OOB as well)
            *   - 0x08: Secure connection (phase 2) pairing allowed with just-works method (not pre-authenticated)
            *   - 0x10: Secure connection(phase 2) pairing allowed with MITM protection (it could be passkey or oob method;
            *   the key can be pre-authenticated OOB as well)
            *   - 0x1F: Normal setting allowing all (Enable all supported pairing and bonding method: legacy & phase 2,
            *   MITM flag is up to devices IO capabilities.)
            *   - 0x2F: Secure setting (forces MITM: legacy pairing passkey, OOB; phase 2 passkey, OOB.)
            * @param[in] io_capabilities The local device’s I/O capabilities used for authentication and bonding. When the
            * value is different from sl_bt_sm_io_capability_noinputnooutput, the device enforces MITM protection. The allowed
            * values are:
            *   - 0: DisplayOnly
            *   - 1: DisplayYesNo
            *   - 2: KeyboardOnly
            *   - 3: NoInputNoOutput
            *   - 4: KeyboardDisplay
            * @return SL_STATUS_OK on success
            */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_configure", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode Configure(byte flags, IoCapability io_capabilities);

        /**
         * @brief Sets the minimum encryption key size the device will accept
         * @param[in] minimumKeySize Minimum acceptable encryption key size
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_minimum_key_size", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetMinimumKeySize(byte minimumKeySize);

        /**
         * @brief Enables SM debug mode.
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_debug_mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetDebugMde();

        /**
         * @brief Adds a device to whitelist. From Micrium v1.1
         * This functionality is not supported in current BT SDK version 3.0.
         *
         * @param[in] address Address of device to whitelist. The address value is specified to little endian byte order
         * (i.e. the least significant byte first) in command.
         * @param[in] addressType Address type of device to whitelist. Allowed values:
         *   - sl_bt_gap_public_address: Public device address
         *   - sl_bt_gap_static_address: Static device address
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_add_to_whitelist", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode AddToWhitelist(bd_addr address, AddressType addressType);

        /**
         * @brief Configures bonding settings
         * @param[in] maxBondingCount Maximum number of bonding the device can have. Allowed values: 1..253. Default
         * value: 16
         * @param[in] policyFlags Bonding window behavior policy flags. Allowed values:
         *   - 0x01: Enable passing of invalid keys to the application for evaluation. The bonding is not stored
         *   automatically until "accept" is returned in the bonding_confirm event.
         *   - 0x02: If there is an existing bonding with same identity but different address then it will be removed. New
         *   bonding is not stored until bonding_confirm event is responded with "yes". The application can choose to respond
         *   "no" to keep older pairing.
         *   - 0x04: A uniqueness check against existing bondings is performed for IRK, LTK, and LTK. If a match is found to
         *   existing entry, the bonding is rejected. This flag overrides flag 0x01 for exact matches.
         *   Policy flags 0x1 and 0x2 are mutually exclusive. Default value: 0
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_store_bonding_configuration", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode StoreBondingConfiguration(byte maxBondingCount, byte policyFlags);

        /**
         * @brief Allows or prevents devices to bond.
         * @param[in] bondable Allowed values:
         *   - 0: Prevent bonding for all connections
         *   - 1: Allow bonding for all connections
         *   - 2: Allow bonding for first connection only
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_bondable_mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetBondableMode(byte bondable);

        /**
         * @brief set passkey
         * This command is typically used when a 'passkey_display' event was received.
         * The command will be ignored if there is no matching connection in bonding or if IO capabilities for a connection
         * are different from Display Only, Display Yes/No, or Yes/No. The IO capabilities of this device can be changed
         * using the command [sl_bt_sm_configure].
         * In the Display-only model the local or remote device needs to display a passkey, which is a 6-digit numeric code
         * ranging between 000000-999999. In addition to displaying the code the device can also communicate the same code
         * to Bluetooth by using this command.
         * @param[in] passkey The new passkey. If set to -1, a new pseudo-random 6-digit integer is automatically generated
         * as passkey.
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_passkey", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetPasskey(int passkey);

        /**
         * @brief Sets the out-of-band encryption key used during bonding.
         * @param[in] oobDataLen Length of OOB data.
         * @param[in] oobData OOB data
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_oob_data", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetOobData(uint oobDataLen, [MarshalAs(UnmanagedType.LPArray)] byte[] oobData);

        /**
         * @brief Enables the Out-of-band pairing method for secure connection phase 2 pairing and generates one time key
         * (OTK) data.
         * @param[in] enable False to disable and true to enable the Out-of-band pairing method for secure connection.
         * @param[in] maxOobDataSize Maximum length of OOB data that can be written to oob_data parameter.
         * @param[out] oobDataLen Generated OOB data length
         * @param[out] oobData Generated OOB data data
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_use_sc_oob", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode UseCcOob(bool enable, uint maxOobDataSize, ref uint oobDataLen, [MarshalAs(UnmanagedType.LPArray)] byte[] oobData);

        /**
     * @brief Set remote secure connections OOB data
     * @param[in] oobDataLen Length of OOB data.
     * @param[in] oobData OOB data
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_sc_remote_oob_data", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode RemoteOobData(uint oobDataLen, [MarshalAs(UnmanagedType.LPArray)] byte[] oobData);

        /**
     * @brief Increase security of the connection. Encrypt the connection if the devices are already bonded or start
     * pairing if devices are not bonded. Pairing and/or encryption may require acceptance on the remote device according
     * to the security requirements of the devices and what I/O capabilities they have.
     * @param[in] connection The connection handle
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_increase_security", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode IncreaseSecurity(byte connection);

        /**
     * @brief Enter the passkey that is displayed by the other device
     * @param[in] connection The connection handle
     * @param[in] passKey If set to -1, a new pseudo-random 6-digit integer is automatically generated as passkey.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_enter_passkey", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode EnterPasskey(byte connection, int passKey);

        /**
     * @brief Send passkey confirmation response to the local stack
     * This command is used after receiving a passkey confirm event when the IO capabilities of the device are 'Display
     * Yes/No' or 'Yes/No'. The IO capabilities of the device can be changed with the command [sl_bt_sm_configure].
     * @param[in] connection The connection handle.
     * @param[in] confirm If true, the devices will continue bonding. If false, bonding is aborted.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_passkey_confirm", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode PasskeyConfirm(byte connection, bool confirm);

        /**
     * @brief Accepts or rejects a bonding based on bondingHandle value.
     * This command has effect only when the flag 0x1 is set in the flags parameter of the [sl_bt_sm_store_bonding_configuration] command. This
     * command is meant to be used after receiving a one_time_bonding_yes_no event.
     * @param[in] connection The connection handle
     * @param[in] confirm Allowed values:
     *  - false: Bonding will not be stored
     *  - true: Bonding will be stored
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_bonding_confirm", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode BondingConfirm(byte connection, bool confirm);

        /**
     * @brief List all bonded devices
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_list_all_bondings", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ListAllBondings();

        /**
     * @brief Deletes a bonding
     *  This command is used to delete an existing bonding with a remote device.
     *  The bonding index identifies the bonding to delete. Refer to list of bondings to see how to get this index.
     * @param[in] bonding The bonding index
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_delete_bonding", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode DeleteBonding(byte bonding);

        /**
     * @brief Deletes all the bondings
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_delete_bondings", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode DeleteBondings();

        /**
     * @brief This command can be used to get bonding handles of a bonding
     * This command can be used to get bonding handles of a bonding. The bonding index is a number between 0...15.
     * @param[in] reserved Reserved for future use. Must be 0.
     * @param[out] num_bondings Number of bonding handles stored in bondings output parameter
     * @param[in] max_bondings_size
     * @param[out] bondings_len Length of bondings output parameter
     * @param[out] bondings List of bonding handles the device has. A bonding handle identifies a distinct remote device.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_get_bonding_handles", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode GetBondingHandles(uint reserved, ref uint num_bondings, uint max_bondings_size, ref uint bondings_len, [MarshalAs(UnmanagedType.LPArray)] byte[] bondings);

        /**
     * @brief Gets details of a bonding
     * This command can be used to get details of a bonding. Refer to list of bondings to see how to get the information about
     * bondings, e.g., bonding id.
     * @param[in] bonding The bonding handle
     * @param[out] address Address of bonded device. The address value is specified to little endian byte order (i.e. the
     * least significant byte first) in command.
     * @param[out] address_type Address type of bonded device. Allowed values:
     *  - sl_bt_gap_public_address: Public device address
     *  - sl_bt_gap_static_address: Static device address
     * @param[out] security_mode Security mode of the bonding
     * @param[out] key_size Encryption key size used in encryption of the link
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_get_bonding_details", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode GetBondingDetails(uint bonding, ref bd_addr address, ref AddressType address_type, ref ConnectionSecurity security_mode, ref byte key_size);

        /**
     * @brief Search for bonding by bluetooth address.
     * Searches bonding database for bonding by given bluetooth address.
     * @param[in] address Bluetooth address to search.
     * @param[out] bonding Matching bonding id, if SL_STATUS_BT_CTRL_PARAMETER_OUT_OF_MANDATORY_RANGE is returned no bonding is found.
     * @param[out] security_mode Security mode of the bonding
     * @param[out] key_size Encryption key size used in encryption of the link
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_find_bonding_by_address", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode FindBondingByAddress(bd_addr address,
                                                ref uint bonding,
                                                ref ConnectionSecurity security_mode,
                                                ref byte key_size);

        /**
     * @brief Sets bonding key
     * Updates bonding key value in the stack and the corresponding bonding data in the device's internal storage. This is meant
     * to be used for example for updating the stored bonding data if the actual bonding security values are updated in the device.
     * @param[in] bonding The bonding id
     * @param[in] key_type Bonding key type to set. Values:
     *  - 0: Slave LTK. LTK and the associated random number and diversifier are requested by the master before this device
     *  starts encryption of the link.
     *  - 1: Master LTK. LTK and the associated random number and diversifier are requested for link encryption.
     *  - 2: IRK. Long-term secret key and address used by the remote device for generating resolvable private address.
     * @param[in] key Key value, 128-bit in little endian format
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_bonding_key", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetBondingKey(uint bonding, BodingKey key_type, aes_key_128 key);

        /**
     * @brief Enables OOB using legacy pairing method.
     *  This command is used to send a 128-bit Out-Of-band data which is used at the beginning of legacy pairing process to
     *  authenticate the remote slave. Once SL_BT_MSG_ID_SM_TK_REQUEST event is received, this command is used to add
     *  encryption data to the legacy pairing TK.
     * @param[in] enable Enable (true) or disable (false) the Out-of-Band data provisioning
     * @param[in] oob_data 128-bit OOB data
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_legacy_oob", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetLegacyOob(bool enable, aes_key_128 oob_data);

        /**
     * @brief Generates a random number and combine it with a bluetooth address to generate a 128-bit confirm value.
     * This command is used to generate OOB data that can transferred to the remote device using non-Bluetooth methods.
     * Once it has been demonstrated that the remote device received the data, the OOB data structure can be filled using the
     * local Bluetooth address and the remote Bluetooth address. Then it can be fed into the local device using
     * sl_bt_sm_set_remote_oob() command.
     * @param[in] enable Enable (true) or disable (false) the Out-of-Band data provisioning
     * @param[out] random 128-bit random number to be transferred to the remote device using OOB channel. If OOB is
     * disabled (enable is false), the value is all zeros.
     * @param[out] confirm 128-bit confirm value to be transferred to the remote device via OOB. If OOB is disabled
     * (enable is false), the value is all zeros.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_oob", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetOob(bool enable, ref aes_key_128 random, ref aes_key_128 confirm);

        /**
     * @brief Feed in received OOB data from a remote device.
     * This command can be used to inform the local stack about external Out-of-Band data received from the remote. Simplest
     * structure would contain just the confirm and random data (each 128 bits) but can be positioned anywhere in the data
     * structure as long as confirm and random data are continuous and a pointer to them can be provided. The pointer is given
     * to the data_start parameter.
     * @param[in] enable Enable (true) or disable (false) the Out-of-Band data provisioning
     * @param[in] random 128-bit random number received from the remote device using OOB channel
     * @param[in] confirm 128-bit confirm value received from the remote device using OOB channel
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_sm_set_remote_oob", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetRemoteOob(bool enable, aes_key_128 random, aes_key_128 confirm);
    }
}
