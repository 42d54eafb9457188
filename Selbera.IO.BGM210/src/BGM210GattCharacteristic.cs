using Selbera.IO.BLECommon;

namespace Selbera.IO.BGM210
{
    /// <summary>
    /// Holds a characteristic's 16-bit handle and its one-byte property flags, so communication
    /// code can address it on a connected module.
    /// </summary>
    public class BGM210GattCharacteristic : BLEGattCharacteristic
    {
        ushort _Characteristic;
        /// <summary>
        /// Field holding the BGM210GattCharacteristic's characteristics field
        /// </summary>
        public ushort Characteristic
        {
            get {
                return _Characteristic;
            }
            set {
                _Characteristic = value;
            }
        }
        /// <summary>
        /// Property flags are stored as received in a single byte, with no validation or decoding
        /// here.
        /// </summary>
        byte _Properties;
        /// <summary>
        /// Field holding the BGM210GattCharacteristic's properties field
        /// </summary>
        public byte Properties
        {
            get {
                return _Properties;
            }
            set {
                _Properties = value;
            }
        }
    }
}
