using System;

namespace Selbera.IO.BLECommon
{
    /// <summary>
    /// A GATT service of a remote device; hosts derive from it to keep their own handle.
    /// </summary>
    public class BLEGattService
    {
        public Guid Uuid { get; set; }
    }

    /// <summary>
    /// A GATT characteristic of a remote device; hosts derive from it to keep their own handle.
    /// </summary>
    public class BLEGattCharacteristic
    {
        public Guid Uuid { get; set; }
    }

    /// <summary>
    /// Connection parameters as the link reports them: interval in 1.25 ms units, latency in
    /// intervals, supervision timeout in 10 ms units.
    /// </summary>
    public class BLEConnectionParameters
    {
        public int Interval { get; set; }
        public int SlaveLatency { get; set; }
        public int SupervisionTimeout { get; set; }
    }

    /// <summary>
    /// Well-known service UUIDs of the instruments.
    /// </summary>
    public static class BLEUuids
    {
        /// <summary>
        /// The instruments' own service, advertised in the complete 128-bit service list.
        /// </summary>
        public static readonly Guid CUSTOM_SERVICE = Guid.Parse("41444449-5445-4C42-4C45-4D4F44554C45");
    }
}
