/*
 * Console test that drives a BGM210 BLE adapter through a serial port. It scans repeatedly for
 * advertising stations and filters them with FindStionList by advertisement content. It then
 * connects to each match using characteristic UUIDs chosen by the station's Pid and polls every
 * connected client with a text read command. SerialPortCommunication is the byte transport handed
 * to BGM210Device, and the device is disposed in Main's finally block.
 */
using DalviLin.DataTransport;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;
using Selbera.Comm.Core.Data;
using Selbera.Comm.Devices;
using Selbera.IO.BGM210;
using Selbera.IO.BLECommon;

namespace BGM210Test
{
    class Program
    {
        /// <summary>
        /// The static initializer runs the SerialPortCommunication constructor, which opens the
        /// port at 115200 baud, 8 data bits, no parity and one stop bit before Main's try block is
        /// entered.
        /// </summary>
        static SerialPortCommunication communication = new SerialPortCommunication("COM13");
        static void Main(string[] args)
        {
            BGM210Device dv = new BGM210Device(communication);
            if (dv == null)
            {
                Console.WriteLine("Create BLE11x Failed.");
            }
            try
            {
                // Called before the scan loop so each round's StartDiscovery begins from a stopped
                // state.
                dv.StopDiscovery();

                List<BLEStation> foundStations = new List<BLEStation>();
                List<ICommClient> clients = new List<ICommClient>();
                Console.WriteLine("Start discory BLE Stations!");
                // Scanning repeats until 20 distinct stations are collected or a scan round adds
                // no new station.
                while (foundStations.Count() < 20)
                {
                    dv.StartDiscovery();
                    // Each round listens for five seconds; stations are read from the device only
                    // after discovery is stopped.
                    Thread.Sleep(5000);
                    bool result = dv.StopDiscoveryWithResult();
                    // Stations advertising the custom service are matched by the number in their
                    // name against the first list. Stations with manufacturer data are matched by
                    // Vid against the second list and by Pid against the first.
                    var scanStations = FindStionList(new List<string> { "9D44", "7612", "2821", "02A0", "02AD", "02A1", "P26b", "P26c", "P26d", "P26e", "02A1" }, new List<string> { "2E19" }, dv.GetScanedStations());
                    int countBefore = foundStations.Count;
                    scanStations.ForEach(t =>
                    {
                        // Deduplicates by Mac string so a station reported again in a later round
                        // is added only once.
                        if (!foundStations.Any(u => u.Mac.Equals(t.Mac))) foundStations.Add(t);
                    });
                    // Example: if round one finds 5 stations and round two reports only those same
                    // 5, countBefore equals Count and scanning ends.
                    if (foundStations.Count == countBefore) break;
                    Thread.Sleep(1000);
                }
                Console.WriteLine("Stop discory BLE Stations!");

                Console.WriteLine("Start Connect BLE Stations!");
                foreach (var station in foundStations)
                {
                    string chararisticService = "0000ffe1-0000-1000-8000-00805f9b34fb";
                    string chararisticNotify = "00002ae2-0000-1000-8000-00805f9b34fb";
                    string chararisticWrite = "00002ae1-0000-1000-8000-00805f9b34fb";
                    // Only Pids starting with P26b, P26c or P26d keep the first UUID set; other
                    // stations use the second set, where notify and write share one
                    // characteristic.
                    if (!station.Pid.StartsWith("P26b") && !station.Pid.StartsWith("P26c") && !station.Pid.StartsWith("P26d"))
                    {
                        chararisticService = "af661820-d14a-4b21-90f8-54d58f8614f0";
                        chararisticNotify = "1b6b9415-ff0d-47c2-9444-a5032f727b2d";
                        chararisticWrite = "1b6b9415-ff0d-47c2-9444-a5032f727b2d";

                    }

                    // Main treats a null client as a failed connection.
                    var client = Connect630Autolly(dv, station, new BLECommSettings(chararisticService, chararisticNotify, chararisticWrite) { Encoding = Encoding.ASCII, WriteTimeout = 1000, ReadTimeout = 1000 });
                    int count = 0;
                    // Allows seven attempts in total: this loop adds at most six retries, because
                    // count++ < 6 passes for count 0 through 5.
                    while (client == null && count++ < 6)
                    {
                        client = Connect630Autolly(dv, station, new BLECommSettings(chararisticService, chararisticNotify, chararisticWrite) { Encoding = Encoding.ASCII, WriteTimeout = 1000, ReadTimeout = 1000 });

                    }
                    Thread.Sleep(400);
                    if (client == null) Console.WriteLine("Mac:" + station.Mac + " ConnectFail");

                    else
                    {
                        // Sends the @ line without waiting for a reply, then pauses a second
                        // before the first read command.
                        client.ExetuteNonQuery(new iTextCommand("@\r\n"));
                        Thread.Sleep(1000);
                        var result=client.Execute(new iTextCommand("255:R:OVER\r\n"), new iPolicy(1000, 500, 2));
                        // Decodes the reply as ASCII, matching the Encoding given in the connect
                        // settings.
                        Console.WriteLine("设备" + station.Mac+":"+Encoding.ASCII.GetString(result.Data));
                        clients.Add(client);
                    }
                    
                   
                }

                int i = 100;
                // i is decremented after the test, so the body sees 99 down to 0 and the printed
                // index descends through 100 rounds over every connected client.
                while(i-->0)
                {
                    foreach(var client in clients)
                    {
                        var result = client.Execute(new iTextCommand("255:R:OVER\r\n"), new iPolicy(1000, 500, 2));
                        Console.WriteLine($"第{i}次读取:{Encoding.ASCII.GetString(result.Data)}");
                    }
                }


                // Waits for Enter so the output stays visible before the finally block disposes
                // the device.
                Console.ReadLine();
            }
            finally
            {
                dv.Dispose();
            }

        }
        /// <summary>
        /// Waits 500 ms, then returns the first scanned station accepted by Is630, or null when
        /// none matches.
        /// </summary>
        private static BLEStation Find630(IHostBLEDevice device)
        {
            Thread.Sleep(500);

            var stations = device.GetScanedStations();
            for (int i = 0; i < stations.Count; i++)
            {
                var station630 = stations.ElementAt(i);
                if (Is630(station630))
                {
                    return station630;
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps only stations that advertise a complete local name (AD type 0x09) plus either a
        /// 128-bit service UUID list (0x07) or manufacturer data (0xFF); when both are present, the
        /// service path is taken.
        /// </summary>
        public static List<BLEStation> FindStionList(List<string> deviceFeatures, List<string> deviceVid, IList<BLEStation> stations)
        {
            var stationsList = new List<BLEStation>();
            for (int i = 0; i < stations.Count; i++)
            {
                bool isContainsLocal = stations[i].Advertisement.ContainsKey(0x09);
                bool isContainsServices = stations[i].Advertisement.ContainsKey(0x07);
                bool isConTainsManufacturerData = stations[i].Advertisement.ContainsKey(0xFF);
                if (!isContainsLocal) { continue; }


                if (!isContainsServices && !isConTainsManufacturerData) { continue; }

                string mac;
                string vid;
                string pid;
                if (isContainsServices)
                {
                    byte[] ServicesByte = stations[i].Advertisement[0x07];
                    // Advertised UUID bytes are little-endian, so reversing them gives the textual
                    // order Guid.Parse reads from the joined hex string.
                    Array.Reverse(ServicesByte, 0, ServicesByte.Length);
                    var service = Guid.Parse(BitConverter.ToString(ServicesByte, 0).Replace("-", string.Empty).ToLower());
                    if (service != BLEUuids.CUSTOM_SERVICE) { continue; }
                    byte[] locaNameByte = stations[i].Advertisement[0x09];
                    var name = Encoding.ASCII.GetString(locaNameByte);
                    // Example: a name containing A1234F3C matches with LETTER A, NUMBER 123 and
                    // MAC 4F3C; only NUMBER is compared with deviceFeatures.
                    string masterPattern = @"(?<LETTER>[ACQRSabc])(?<NUMBER>\d{3})(?<MAC>(?i)[A-F|0-9]{4})";
                    var masterMatch = Regex.Match(name, masterPattern);

                    if (masterMatch.Success)
                    {
                        string letter = masterMatch.Groups["LETTER"].Value.ToUpper();
                        string number = masterMatch.Groups["NUMBER"].Value;
                        // An empty feature entry never matches on this path, unlike the
                        // manufacturer path, where an empty entry accepts any Pid.
                        if (deviceFeatures.Any(t => number.Equals(t) && !string.IsNullOrEmpty(t)))
                        {
                            stationsList.Add(stations[i]);
                        }
                    }
                }
                else
                {
                    byte[] manufacturerData = stations[i].Advertisement[0xFF];
                    // Fewer than 11 bytes cannot hold Vid, Pid, the extra byte and the six MAC
                    // bytes.
                    if (manufacturerData == null || manufacturerData.Length < 11) continue;
                    byte[] byteVid = new byte[2];
                    byte[] bytePid = new byte[2];
                    byte[] byteEncrypt = new byte[1];
                    byte[] byteMac = new byte[6];
                    Array.Copy(manufacturerData, 0, byteVid, 0, 2);
                    // A 13-byte block holds 2 Vid, 4 Pid and 6 MAC bytes; any other length of 11
                    // or more holds 2 Vid, 2 Pid, 1 encrypt byte and 6 MAC bytes.
                    if (manufacturerData.Length == 13)
                    {
                        bytePid = new byte[4];
                        Array.Copy(manufacturerData, 2, bytePid, 0, 4);
                        Array.Copy(manufacturerData, 6, byteMac, 0, 6);
                    }
                    else
                    {
                        Array.Copy(manufacturerData, 2, bytePid, 0, 2);
                        Array.Copy(manufacturerData, 4, byteEncrypt, 0, 1);
                        Array.Copy(manufacturerData, 5, byteMac, 0, 6);
                    }
                    // BitConverter reads in host byte order, little-endian on common hosts, so
                    // bytes 34 12 become 0x1234 and the text "1234".
                    vid = BitConverter.ToUInt16(byteVid, 0).ToString("X4");
                    if (deviceVid.All(t => vid != t)) { continue; }
                    if (manufacturerData.Length == 13)
                    {
                        // In the 13-byte layout the Pid is four ASCII characters, so text entries
                        // such as P26b can match it directly.
                        pid = Encoding.ASCII.GetString(bytePid);
                        mac = BitConverter.ToString(byteMac, 0).Replace("-", ":");

                    }
                    else { pid = BitConverter.ToUInt16(bytePid, 0).ToString("X4"); }

                    // Pid and Vid are written onto every Vid-matched station before the Pid filter
                    // runs; Main later reads Pid to choose the UUIDs.
                    stations[i].Pid = pid;
                    stations[i].Vid = vid;
                    // A null or empty feature list accepts every Vid-matched station, and so does
                    // any empty entry in the list.
                    if (deviceFeatures == null || deviceFeatures.Count < 1 || deviceFeatures.Any(t => (t == pid || string.IsNullOrEmpty(t))))
                    {
                        stationsList.Add(stations[i]);
                    }

                }
            }
            return stationsList;
        }

        /// <summary>
        /// Matches by case-sensitive substring of the name; null or empty names are rejected before
        /// anything is logged.
        /// </summary>
        private static bool Is630(BLEStation station)
        {
            if (string.IsNullOrEmpty(station.Name)) return false;
            Debug.WriteLine("Finded " + station.Name + "!");

            if (station.Name.Contains("ConST630")) return true;
            return false;
        }
        private static ICommClient Connect630Autolly(IHostBLEDevice device, BLEStation station, BLECommSettings blesettings)
        {
            /*
             * 按需修改autolly的主要特征值。
             * 服务特征值，读取特征值，返回特征值。
             * */

            return device.ConnectAndOpenDefaultCharacteristic(station, blesettings);
        }

        /// <summary>
        /// Wraps the client in BLECPPIDevice and issues command 0x0018 twenty times, decoding each
        /// reply as UTF-8 with NUL characters removed; the parse lambda reports failure for an
        /// empty result.
        /// </summary>
        private static void Communication(ICommClient client)
        {
            BLECPPIDevice device = new BLECPPIDevice(client);
            
            int count = 20;
            while (count-- > 0)
            {
                Console.WriteLine("OnExecute Command:0x18");
                var command10Response = device.OnExecute<string>((byte[] returnvalue, out string result) =>
                {
                    result = Encoding.UTF8.GetString(returnvalue).Replace("\0", "");
                    if (string.IsNullOrEmpty(result)) return false;
                    return true;
                }, 0x3e, 0x05, 0x0018);
                Console.WriteLine($"BLEInfo = {command10Response.Result}");
            }
            device.Close();
        }



    }
    /// <summary>
    /// Blocking byte transport over SerialPort; the port is opened in the constructor and stays
    /// open until Close.
    /// </summary>
    public class SerialPortCommunication : ISerialPortCommunication
    {
        SerialPort client;
        public SerialPortCommunication(string name)
        {
            client = new SerialPort(name, 115200, Parity.None, 8, StopBits.One);
            if (!client.IsOpen)
            {
                client.Open();
            }
        }
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Polls every 10 ms and returns only once length bytes have arrived, or -1 if the port
        /// throws. dataArray must hold at least length bytes.
        /// </summary>
        public int Read(uint length, ref byte[] dataArray)
        {
            Debug.WriteLine($"SerialPortCommunication Read length:{length}");
            if (client == null) return -1;
            try
            {
                int copyLength = 0;
                do
                {
                    if (client.BytesToRead > 0)
                    {
                        // Asks only for the remaining count at the current offset; for example,
                        // with length 8 and 5 bytes copied, it requests 3 bytes at offset 5.
                        copyLength += client.Read(dataArray, copyLength, (int)(length - copyLength));
                    }
                    else Thread.Sleep(10);
                } while (copyLength < length);
                Debug.WriteLine($"SerialPortCommunication Read count:{length} dataArray:{(dataArray == null ? "null" : BitConverter.ToString(dataArray, 0))}");
                return copyLength;
            }
            catch { return -1; }

        }

        /// <summary>
        /// Sends the first length bytes; any exception from the port is caught and discarded, so
        /// callers get no failure signal.
        /// </summary>
        public void Write(uint length, byte[] dataArray)
        {
            Debug.WriteLine($"SerialPortCommunication Read Write:{length} dataArray:{BitConverter.ToString(dataArray, 0)}");
            if (client == null) return;
            try
            {
                client.Write(dataArray, 0, (int)length);
            }
            catch { }

        }

        /// <summary>
        /// Returns how many bytes are waiting in the receive buffer, not the next byte.
        /// </summary>
        public int Peek()
        {
            if (client == null) return 0;
            return client.BytesToRead;
        }

        public void Close()
        {
           
                client.Close();
            
        }
    }
}
