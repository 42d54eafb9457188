/*
 * Drives request-reply exchanges over one lazily created serial port. SetPortName names the port
 * and opens it. SendCommand then writes a command and polls until it sees a break flag or enough
 * silent polls. FindCOM, GetMasterVersion and UpdateMaster send fixed commands through SendCommand
 * and test the reply text or pick from it.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace BrareLia.BizLogic
{
    public class WMDSerial : IDisposable
    {
        private string CommandAppendix = "\0";
        private const int ReadingTimeout = 200;

        private SerialPort _wmdSerialPort;
        SerialPort WMDSerialPort
        {
            get
            {
                if (_wmdSerialPort == null)
                {
                    // Created on COM1 at 9600 baud, no parity, 8 data bits and one stop bit, but
                    // not opened; SetPortName replaces the name and opens it.
                    _wmdSerialPort = new SerialPort("COM1", 9600, Parity.None, 8, StopBits.One);
                }
                return _wmdSerialPort;
            }

        }

        public string SendCommand(string command, string breakFlag, int emptyOutCount)
        {
            string result = string.Empty;
            // Returns empty without writing when the port is closed, so SetPortName must have
            // opened it first.
            if (!WMDSerialPort.IsOpen) return string.Empty;
            WMDSerialPort.DiscardInBuffer();
            WMDSerialPort.DiscardOutBuffer();
            WMDSerialPort.Write(string.Format("{0}{1}", command, CommandAppendix));
            int emptyCount = 0;
            while (true)
            {
                System.Threading.Thread.Sleep(ReadingTimeout);
                // ReadExisting returns whatever has arrived so far, so a reply may be split across
                // several polls and is concatenated in result.
                string temp = WMDSerialPort.BytesToRead > 0 ? WMDSerialPort.ReadExisting() : string.Empty;

                if (temp == string.Empty)
                {
                    // Only consecutive empty polls count. For example, with emptyOutCount 3 the
                    // reads data, empty, empty, data, empty, empty, empty end after the seventh
                    // poll, about 1.4 s.
                    if (++emptyCount >= emptyOutCount)
                    {
                        break;
                    }
                }
                else
                {
                    emptyCount = 0;
                    result += temp;
                }
                //breakFlag之后的数据不再读取
                if (result.Contains(breakFlag))
                {
                    break;
                }
            }
            return result;
        }

        internal bool Online
        {
            get
            {
                // Reads the backing field directly. Before the port has been created, this getter
                // reports offline.
                return _wmdSerialPort != null && _wmdSerialPort.IsOpen;
            }
        }

        public void SetPortName(string portName)
        {
            // SerialPort rejects a PortName change while the port is open, so a second call fails
            // unless the port was closed in between.
            WMDSerialPort.PortName = portName;
            WMDSerialPort.Open();
        }

        public void Dispose()
        {
            try
            {
                if (WMDSerialPort != null) WMDSerialPort.Dispose();
                if (WMDSerialPort.IsOpen) WMDSerialPort.Close();
            }
            catch { }
        }

        //不确定的命令 （disable）需要跳出循环
        public bool FindCOM()
        {
            string command = "RFD:010";
            string returnValue = SendCommand(command, new string('\0', 1), 3);
            return returnValue.Contains("NETWORK_STATE");
        }

        public string GetMasterVersion()
        {
            string command = "RFD:900";
            string returnValue = SendCommand(command, new string('\0', 1), 3);
            string version = string.Empty;
            // The reply is split on '\n' only, so a line ending in "\r\n" comes back with its
            // '\r'. The first line containing "WMD" is returned, otherwise an empty string.
            string[] lines = returnValue.Split('\n');
            foreach (string line in lines)
            {
                if (line.Contains("WMD"))
                {
                    return line;
                }
            }
            return version;
        }

        public bool UpdateMaster()
        {
            string command = "RFD:999";
            string returnValue = SendCommand(command, new string('\0', 1), 3);

            LogWrapper.Exception(new Exception("Update Wireless Master (RFD:999) : " + returnValue));

            return returnValue.Contains("OK");
        }
    }
}
