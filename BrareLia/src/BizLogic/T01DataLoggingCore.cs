/*
 * Pulls control-curve logging records from an ATC device and saves their data and image payloads
 * as local files. GetItemInfoList asks the device how many entries exist under the key
 * CONTrolcurve and deserializes each JSON entry into a TemControlDataLoggingInfo. FindAndSaveData
 * and FindAndSaveImage then use the file paths held in such a record. Each one queries the payload
 * length, fetches the whole payload from offset 0 as Base64, decodes it and writes it out.
 * Failures are logged and returned as false rather than thrown. TemporaryDir gives a folder under
 * the roaming application data directory and creates it when it is first read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.ATC;
using Selbera.Comm.Devices.ATC.Data;
using Selbera.Json;
using Newtonsoft.Json;

namespace BrareLia.BizLogic
{
    public static class T01DataLoggingCore
    {
        /// <summary>
        /// Returns the length the device reports for the record's data path, or 0 when the response
        /// is not correct, so callers read 0 as nothing to fetch.
        /// </summary>
        public static int ReadDataLength(ATCBase atc, TemControlDataLoggingInfo Instance)
        {
            int len = 0;
            iResponse<int> lenItem = atc.GetApplicationDataLength(Instance.DataFilePath);
            if (lenItem.IsCorrect)
            {
                len = lenItem.Result;
            }
            return len;

        }
        /// <summary>
        /// Works like ReadDataLength, but for the record's image path.
        /// </summary>
        public static int ReadImageLength(ATCBase atc, TemControlDataLoggingInfo Instance)
        {
            int len = 0;
            iResponse<int> lenItem = atc.GetApplicationDataLength(Instance.DataImagePath);
            if (lenItem.IsCorrect)
            {
                len = lenItem.Result;
            }
            return len;

        }
        public static bool FindAndSaveData(ATCBase atc, TemControlDataLoggingInfo Instance, string fileName)
        {
            try
            {

                // A length of 0, from a failed query or an empty file, ends early with false
                // before any payload is requested.
                int len = ReadDataLength(atc, Instance);
                if (len == 0)
                {
                    return false;
                }
                // The payload is requested in a single call, starting at offset 0 and using the
                // reported length.
                iResponse<Sensor> sensor = atc.GetApplicationDatas(Instance.DataFilePath, 0, len);
                if (sensor.IsCorrect)
                {
                    Sensor item = sensor.Result;
                    string sensorBase64 = item.SensorBase64;
                    byte[] arr = Convert.FromBase64String(sensorBase64);
                    // File.Create overwrites any existing file of that name, and the decoded bytes
                    // are written unchanged.
                    using (FileStream file = File.Create(fileName))
                    {
                        file.Write(arr, 0, arr.Length);
                        file.Close();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;

            }
        }
        public static bool FindAndSaveImage(ATCBase atc, TemControlDataLoggingInfo Instance, string fileName)
        {
            try
            {

                int len = ReadImageLength(atc, Instance);
                if (len == 0)
                {
                    return false;
                }
                iResponse<Sensor> sensor = atc.GetApplicationDatas(Instance.DataImagePath, 0, len);
                if (sensor.IsCorrect)
                {
                    Sensor item = sensor.Result;
                    string sensorBase64 = item.SensorBase64;
                    byte[] arr = Convert.FromBase64String(sensorBase64);
                    // The bytes are decoded in whatever format Image.FromStream recognizes and
                    // saved again as PNG, whatever extension fileName has. Bytes that are not an
                    // image throw, and the catch then returns false.
                    using (MemoryStream ms = new MemoryStream(arr))
                    {
                        Image img = Image.FromStream(ms);
                        img.Save(fileName, ImageFormat.Png);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;

            }
        }
        public static List<TemControlDataLoggingInfo> GetItemInfoList(ATCBase atc, out bool isOK)
        {
            int len = 0;
            // isOK starts true and turns false if the count query or any single entry query fails.
            // The list still holds every entry that was read, so a partial list can come back with
            // isOK false.
            isOK = true;
            List<TemControlDataLoggingInfo> newTIList = new List<TemControlDataLoggingInfo>();
            iResponse<int> count = atc.GetApplicationDataCount("CONTrolcurve");
            if (count.IsCorrect)
            {
                len = count.Result;
            }
            else
            {
                isOK = false;
            }
            if (len != 0)
            {
                // Entries are fetched by index from 0 to count - 1; for example, a count of 3 asks
                // for indexes 0, 1 and 2.
                for (int i = 0; i < len; i++)
                {
                    iResponse<string> item = atc.GetApplicationData("CONTrolcurve", i);
                    if (item.IsCorrect)
                    {
                        string itemResult = item.Result;
                        TemControlDataLoggingInfo ti = JsonConvert.DeserializeObject<TemControlDataLoggingInfo>(itemResult);
                        newTIList.Add(ti);

                    }
                    else
                    {
                        isOK = false;
                    }
                }

            }
            return newTIList;
        }
        /// <summary>
        /// Every read builds the path and creates the folder if it is absent, so the returned
        /// directory exists when it is returned.
        /// </summary>
        public static string TemporaryDir
        {
            get
            {
                string dir = string.Format(@"{0}\Telveria\Telveria TempFolder",Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                return dir;
            }
        }
        public static void DeleteTemporaryResourceFolder()
        {

            // Reading TemporaryDir creates the folder if it is absent, so the check passes and the
            // recursive delete then removes the folder with all its contents.
            if (Directory.Exists(TemporaryDir))
            {
                Directory.Delete(TemporaryDir, true);
            }
        }
    }
}
