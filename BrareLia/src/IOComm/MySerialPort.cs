/*
 * Extends SerialPort with a request and reply exchange for text commands. Each request clears both
 * buffers, writes the command plus AppendString, then polls until a terminator, a silence limit or
 * a poll limit is reached, and finally strips every DiscardString entry from the reply. SendCmd
 * times silence with the clock, retries when nothing arrives, and reports each exchange through
 * CheckSerialPortConnectionEvent. SendCommand counts polls and waits through the static Sleep,
 * which keeps the Windows Forms message loop running. AbortIOComm can stop a SendCmd read loop
 * early.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace BrareLia.IOComm
{
    public class MySerialPort : SerialPort
    {
        /// <summary>
        /// Milliseconds waited per poll in both SendCommand overloads; Sleep works in 20 ms steps,
        /// so the default 30 actually waits about 40 ms.
        /// </summary>
        public int ReadingTimeout { get; set; } = 30;

        public string AppendString { get; set; }

        public bool AbortIOComm { get; set; } = false;

        public event CheckSerialPortConnectionHandler CheckSerialPortConnectionEvent;

         /// <summary>
         /// Each entry is removed from replies. SendCmd does not skip empty entries, and
         /// String.Replace throws on an empty old value, whereas SendCommand skips them.
         /// </summary>
         public string[] DiscardString { get; set; }
        public bool Online { get { return IsOpen; } }
        public MySerialPort()
        {
            Initialize();
        }
        /// <summary>
        /// Opens at 9600 baud, no parity, 8 data bits and one stop bit.
        /// </summary>
        public MySerialPort(string portName)
            : base(portName, 9600, Parity.None, 8, StopBits.One)
        {
            Initialize();
        }
        public MySerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
            Initialize();
        }
        /// <summary>
        /// Every constructor calls this, so each instance starts with a 10 MB read buffer, a 1000
        /// ms write timeout, a null terminator and the default discard list. Setting these
        /// properties after construction replaces those values.
        /// </summary>
        public void Initialize()
        {
            this.ReadBufferSize = 10 * 1024 * 1024;
            this.AppendString = "\0";
            this.DiscardString = new string[] { "\0", "\r", "DONE" };
            this.WriteTimeout = 1000;
        }
        /// <summary>
        /// Returns true without reopening when the port is already open, and turns any exception
        /// from base.Open into false. The event in finally fires for both outcomes with only
        /// ConnectionState set.
        /// </summary>
        public bool Open()
        {
            bool logState = true;
            try
            {
                if (!this.IsOpen)
                {
                    base.Open();
                }
                logState = true;
            }
            catch (Exception)
            {
                logState = false;
            }
            finally
            {
                if (this.CheckSerialPortConnectionEvent != null)
                {
                    CheckSerialPortConnectionEventArgs logCheckArgs = new CheckSerialPortConnectionEventArgs();
                    logCheckArgs.ConnectionState = logState;                 
                    this.CheckSerialPortConnectionEvent(logCheckArgs);
                }
            }
            return logState;
        }
        public string SendCmd(string cmd)
        {
            // Uses "\0" as the terminator, allows 150 ms of silence, and makes one attempt.
            return SendCmd(cmd, "\0", 150, 1);
        }

        public string SendCmd(string cmd, int tryCount)
        {
            return SendCmd(cmd, "\0", 150, tryCount);
        }

        public string SendCmd(string cmd, int tryCount , int overTimeMillisecond)
        {
            return SendCmd(cmd, "\0", overTimeMillisecond, tryCount);
        }


        public string SendCmd(string cmd, string eof, int overTimeMillisecond, int tryCount)
        {
            if (!IsOpen)
            { 
                 LogWrapper.Info("COM Offline");
                return  string.Empty;
            }
           
            // A zero or negative tryCount still sends the command once.
            if (tryCount < 1) tryCount = 1;
            string logValue = null;
            bool logState = false;
            Stopwatch logWatch = Stopwatch.StartNew();
            try
            {
                for (int i = 0; i < tryCount; i++)
                {
                    if (this.AbortIOComm)
                    {
                        LogWrapper.Exception(new System.Exception("AbortIOComm......"));
                    } 

                    // Clearing both buffers before each attempt keeps leftover bytes from an
                    // earlier exchange out of this reply.
                    this.DiscardInBuffer();
                    this.DiscardOutBuffer();

                    this.Write(string.Format("{0}{1}", cmd, this.AppendString));

                    logValue = string.Empty;
                    System.Threading.Thread.Sleep(5);

                    // The start time is reset on every chunk read, so overTimeMillisecond measures
                    // silence since the last data and does not cap the total time.
                    DateTime logOldDt = DateTime.Now;

                    while (true)
                    {
                        System.Threading.Thread.Sleep(5);
                        // Returning here still runs the finally block, so the event fires with
                        // ConnectionState false and the partial reply.
                        if (this.AbortIOComm)
                        {
                            LogWrapper.Exception(new System.Exception("AbortIOComm......"));
                            return string.Empty;
                        } 

                        //overtime judgment
                        if ((DateTime.Now - logOldDt).TotalMilliseconds > overTimeMillisecond)
                        {
                            // Silence with nothing received ends this attempt and moves on to the
                            // next try. Silence after some data counts as a complete reply, even
                            // without eof.
                            if (logValue == null || logValue.Length == 0)
                            {
                                break;
                            }
                            else
                            { 
                                logState = true; 
                                break;
                            }
                        }
    
                        if (this.BytesToRead > 0)
                        {
                            logValue += this.ReadExisting();
                            logOldDt = DateTime.Now;
                        }

                        // With the defaults, receiving "12.5\0" matches eof and stops at once
                        // instead of waiting out the 150 ms.
                        if (!string.IsNullOrEmpty(eof) && !string.IsNullOrEmpty(logValue) && logValue.Contains(eof))
                        {
                            logState = true;
                            break;
                        }
                    }

                    // Only a non-empty reply returns here; an empty attempt moves to the next try,
                    // and after the last try the method returns an empty string.
                    if (logValue != null && logValue.Length > 0)
                    {
                        if (this.DiscardString != null && this.DiscardString.Length > 0 && !string.IsNullOrEmpty(logValue))
                        {
                            // logValue is cleaned in place, so the event sees the stripped text.
                            // With the default list, "12.5\r\0" becomes "12.5".
                            foreach (string logDiscard in DiscardString)
                                logValue = logValue.Replace(logDiscard, "");
                        }
                        return logValue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from writing or reading are logged at Debug level and stop all tries,
                // leaving an empty result.
                logState = false;
                LogWrapper.Debug(ex.ToString());
            }
            finally
            {
                if (this.CheckSerialPortConnectionEvent != null)
                {
                    CheckSerialPortConnectionEventArgs logCheckArgs = new CheckSerialPortConnectionEventArgs();
                    logCheckArgs.ConnectionState = logState;
                    logCheckArgs.CommandText = cmd;
                    logCheckArgs.ReturnValue = logValue;
                    this.CheckSerialPortConnectionEvent(logCheckArgs);
                }
            }
            return string.Empty;
        }

       /// <summary>
       /// Returns whatever text is already buffered, without sending or waiting, and returns an
       /// empty string if the read throws.
       /// </summary>
       public string ReadBytesToRead()
       {
           string logValue = string.Empty;
           try
           {
               if (this.BytesToRead > 0)
               {
                   logValue += this.ReadExisting();
               }
               return logValue;
           }
           catch
           {
               return logValue;
           }
       }
        /// <summary>
        /// Stops after emptyOutCount empty polls in a row or once the collected text contains
        /// breakFlag; any data resets the empty count. With ReadingTimeout 30 and emptyOutCount 5,
        /// about 200 ms of silence ends the read. An empty breakFlag stops after the first poll,
        /// and a null one makes Contains throw.
        /// </summary>
        public string SendCommand(string command, string breakFlag, int emptyOutCount)
        {
            string logValue = string.Empty;
            if (!this.IsOpen) return string.Empty;
            this.DiscardInBuffer();
            this.DiscardOutBuffer();
            this.Write(string.Format("{0}{1}", command, this.AppendString));

            int logCountEmptyRead = 0;
            while (true)
            {
                Sleep(this.ReadingTimeout);
                string logReadValue = this.BytesToRead > 0 ? this.ReadExisting() : string.Empty;
                if (logReadValue == string.Empty)
                {
                    if (++logCountEmptyRead >= emptyOutCount)
                    {
                        break;
                    }
                }
                else
                {
                    logCountEmptyRead = 0;
                    logValue += logReadValue;
                }
                if (logValue.Contains(breakFlag))
                {
                    break;
                }
            }
            if (this.DiscardString != null && DiscardString.Length > 0)
            {
                foreach (string i in this.DiscardString)
                {
                    if (i != string.Empty) logValue = logValue.Replace(i, string.Empty);
                }
            }
            return logValue;
        }


        /// <summary>
        /// logCountReadOut rises once per poll, empty or not. Once it reaches readOutCount, the
        /// next poll that brings data appends it and stops, even without breakFlag. Example with
        /// readOutCount 3: data on poll 3 or later ends the read.
        /// </summary>
        public string SendCommand(string command, string breakFlag, int emptyOutCount, int readOutCount)
        {
            string logValue = string.Empty;
            if (!IsOpen) return string.Empty;
            DiscardInBuffer();
            DiscardOutBuffer();
            Write(string.Format("{0}{1}", command, AppendString));

            int logCountEmptyRead = 0;
            int logCountReadOut = 0;
            while (true)
            {
                Sleep(this.ReadingTimeout);
                string logReadValue = this.BytesToRead > 0 ? this.ReadExisting() : string.Empty;
                if (logReadValue == string.Empty)
                {
                    if (++logCountEmptyRead >= emptyOutCount)
                    {
                        break;
                    }
                }
                else
                {
                    logCountEmptyRead = 0;
                    logValue += logReadValue;
                    if (logCountReadOut >= readOutCount)
                    {
                        break;
                    }
                }
                if (logValue.Contains(breakFlag))
                {
                    break;
                }
                logCountReadOut++;
            }
            if (DiscardString != null && DiscardString.Length > 0)
            {
                foreach (string i in DiscardString)
                {
                    if (i != string.Empty) logValue = logValue.Replace(i, string.Empty);
                }
            }
            return logValue;
        }
        /// <summary>
        /// Waits in 20 ms slices and calls Application.DoEvents after each one, so UI messages are
        /// handled during the wait. The first check comes after one slice, so Sleep(0) still waits
        /// about 20 ms.
        /// </summary>
        public static void Sleep(int milliSeconds)
        {
            DateTime logOldDt = DateTime.Now;
            while (true)
            {
                System.Threading.Thread.Sleep(20);
                Application.DoEvents();
                if ((DateTime.Now - logOldDt).TotalMilliseconds >= milliSeconds) return;
            }
        }    
 
    }
}
