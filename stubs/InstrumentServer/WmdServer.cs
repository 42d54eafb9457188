// Stand-in for the older wireless master on a serial port (USB VID FFFF, PID 0037; Family=WMD in the attached-instruments
// file, see stubs/Attached/README.md), which is not here: on the pseudo-terminal linked as its Port it answers the text
// commands LogII's WMDSerial sends, closed by NUL: RFD:010 (network state), RFD:900 (firmware version, older than the
// one WMDDriver/Version.ini names) and RFD:999 (switch to the firmware update); other telegrams get no answer.
using System.Text;

namespace InstrumentServer
{
    public class WmdServer : DpgServer
    {
        protected override byte[] Answer(string telegram)
        {
            string reply = telegram == "RFD:010" ? "RFD:010:NETWORK_STATE:IDLE" : telegram == "RFD:900" ? "WMD V4.1" : telegram == "RFD:999" ? "RFD:999:OK" : null;
            return reply == null ? null : Encoding.ASCII.GetBytes(reply + "\0");
        }
    }
}
