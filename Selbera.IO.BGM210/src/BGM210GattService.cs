/*
 * Adds a uint Service value to the common BLE GATT service type, kept in a private field and read
 * or written without checks.
 */
using Selbera.IO.BLECommon;

namespace Selbera.IO.BGM210
{
    public class BGM210GattService : BLEGattService
    {
        /// <summary>
        /// Backing store for Service; it holds zero until a value is set.
        /// </summary>
        uint _Service;
        /// <summary>
        /// Field holding the BGM210GattService's service field
        /// </summary>
        public uint Service
        {
            get
            {
                return _Service;
            }
            set
            {
                _Service = value;
            }
        }
    }
}
