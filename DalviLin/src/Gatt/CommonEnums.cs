namespace DalviLin.Gatt
{
    /// <summary>
    /// Notification and indication are separate bits. A value of 3 means both are enabled but has
    /// no named member.
    /// </summary>
    public enum ClientConfigFlag : byte
    {
        GattDisable = 0x0000,
        GattNotification = 0x0001, // GATT client config flag bit for notification.
        GattIndication = 0x0002, // GATT client config flag bit for indication
        gatt_disable = GattDisable,
        gatt_notification = GattNotification,
    }
    /// <summary>
    /// Cancel (0) discards all prepared writes and Commit (1) applies them together. No other
    /// values are defined.
    /// </summary>
    public enum ExecuteWriteFlag : byte
    {
        /* GATT execute-write client flag values (received in \ref sl_bt_gatt_server_execute_write_completed_event) */
        Cancel = 0x00, // Cancel all prepared writes.
        Commit = 0x01  // Immediately write all pending prepared values.
    };

    /// <summary>
    /// Values 0 and 1 are the only service types.
    /// </summary>
    public enum ServiceType : byte
    {
        PrimaryService = 0x00, // Primary service
        SecondaryService = 0x01  // Secondary service
    };

    /// <summary>
    /// Members start at 1, so default(ValueType) is 0, which matches no member.
    /// </summary>
    public enum ValueType : byte
    {
        FixedLengthValue = 0x01, // Attribute value has a fixed size and cannot be changed by a remote GATT client
        VariableLengthValue = 0x02,                                        // Attribute value has a variable size and cannot be changed by a remote GATT client
        /// <summary>
        /// Only this member makes the database raise events for client reads and writes.
        /// </summary>
        UserManagedValue = 0x03, // The GATT database will send an event when the attribute value is written or read by a remote GATT client. 
    };
}
