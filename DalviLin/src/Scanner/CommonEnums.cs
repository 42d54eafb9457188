namespace DalviLin.Scanner
{
    /// <summary>
    /// Same numbers as ScannerDiscoverMode, so a cast between the two keeps the meaning.
    /// </summary>
    public enum ScanDiscoverMode : byte
    {
        DiscoverLimited = 0x00,
        DiscoverGenerc = 0x01,
        DiscoverObservation = 0x02,
        le_gap_discover_generic = DiscoverGenerc,
        le_gap_discover_observation = DiscoverObservation,
    }

    /// <summary>
    /// Active scanning sends scan requests and therefore receives scan responses; passive scanning
    /// only listens.
    /// </summary>
    public enum ScanMode : byte
    {
        PassiveScanning = 0x00, // Passive scanning
        ActiveScanning = 0x01,  // Active scanning
        le_gap_passive_scanning = PassiveScanning,
    }

    /* Overview of the different discoverable modes of the Bluetooth stack

    | Mode                               | AD flags in advertising          |   Adv. type     |       PHY(s)      | Can connect? | GAP mode identifier                 |
    |:----------------------------------:|:--------------------------------:|:---------------:|:-----------------:|:------------:|:-----------------------------------:|
    | Broadcast mode                     | No flags                         | Non-connectable | 1M                | No           | SL_BT_GAP_NON_DISCOVERABLE          |
    | Limited discoverable mode (legacy) | General or Limited Discoverable  | Scannable       | 1M                | Yes          | SL_BT_GAP_LIMITED_DISCOVERABLE      |
    | Discoverable mode (legacy)         | General or Limited Discoverable  | Connectable     | 1M                | Yes          | SL_BT_GAP_DISCOVERABLE              |
    | Broadcast mode                     | No flags                         | Non-connectable | Any except CODED  | No           | SL_BT_GAP_NON_DISCOVERABLE          |
    | Limited discoverable mode          | General or Limited Discoverable  | Scannable       | Any except CODED  | Yes          | SL_BT_GAP_USER_DATA                 |
    | Discoverable mode                  | General or Limited Discoverable  | Connectable     | Any except CODED  | Yes          | SL_BT_GAP_USER_DATA                 |
    */
    public enum ScannerDiscoverMode : byte
    {
        /// <summary>
        /// Limited mode finds only devices that advertise the limited discoverable flag.
        /// </summary>
        DiscoverLimited = 0x00, // Discover only limited discoverable devices. LIMITED_DISCOVERABLE in scan response
        DiscoverGeneric = 0x01, // Discover limited and generic discoverable devices. LIMITED_DISCOVERABLE or GENERAL_DISCOVERABLE in  scan response
        /// <summary>
        /// Observation mode applies no filter on discoverability flags.
        /// </summary>
        DiscoverObservation = 0x02, // Discover all devices
    };
}
