namespace Selbera.Comm.Commander.CPPI
{
    /// <summary>
    /// A received CPPI frame (see iCPPICommand); Block is its data, empty when the frame is short
    /// or its CRC does not match.
    /// </summary>
    public class CDatagram
    {
        public CDatagram(byte[] frame)
        {
            Block = iCPPICommand.Unframe(frame) ?? new byte[0];
        }

        public byte[] Block { get; private set; }
    }
}
