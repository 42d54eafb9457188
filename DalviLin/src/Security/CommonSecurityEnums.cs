namespace DalviLin.Security
{
    /// <summary>
    /// Backed by int, unlike the byte-backed enums alongside it. Values start at 1, so 0 matches no
    /// key.
    /// </summary>
    public enum BodingKey : int
    {
        /**
        * Specifies the remote LTK (Long Term Key)
        */
        sl_bt_sm_bonding_key_remote_ltk = 0x01,
        /**
        * Specifies the local LTK (Long Term Key)
        */
        sl_bt_sm_bonding_key_local_ltk = 0x02,
        /**
        * Specifies the remote IRK (Identity Resolution Key)
        */
        sl_bt_sm_bonding_key_irk = 0x03,

    };

    /// <summary>
    /// Values 0 to 4 are contiguous. Both sides' capabilities together decide how pairing is
    /// confirmed.
    /// </summary>
    public enum IoCapability : byte
    {
        /**
         * I/O Capability is display only
         */
        sl_bt_sm_io_capability_displayonly = 0,
        /**
         * I/O Capability is display with yes or no
         */
        sl_bt_sm_io_capability_displayyesno = 1,
        /**
         * I/O Capability is keyboard only
         */
        sl_bt_sm_io_capability_keyboardonly = 2,
        /**
         * I/O Capability is no input no output
         */
        sl_bt_sm_io_capability_noinputnooutput = 3,
        /**
         * I/O Capability is keyboard and display
         */
        sl_bt_sm_io_capability_keyboarddisplay = 4
    };
}
