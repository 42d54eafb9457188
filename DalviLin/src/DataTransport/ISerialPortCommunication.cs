/*
 * Defines a byte-level serial link contract with length-bounded writes, reads into a
 * caller-supplied buffer, and peeking.
 */
namespace DalviLin.DataTransport
{
    public interface ISerialPortCommunication
    {
        void Write(uint length, byte[] dataArray);
        int Read(uint length, ref byte[] dataArray);
        int Peek();
    }
}
