/*
 * Does the same work as the RTC helper, but for a UTC device. GetItemInfoList reads the count of
 * "CONTrolcurve" entries, then fetches and deserializes each JSON record. Each record's
 * DataFilePath and DataImagePath are then handed to FindAndSaveData and FindAndSaveImage. Both
 * query the entry's length, fetch the entry with 0 and that length, and decode the Base64 payload:
 * the data version writes raw bytes, and the image version re-encodes as PNG. TemporaryDir and
 * DeleteTemporaryResourceFolder manage the same roaming-profile temp folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selbera.Comm.Devices.ATCU;
using Selbera.Comm.Devices.ATCU.Data;
using System.IO;
using Selbera.Comm.Devices;
using System.Drawing;
using BrareLia.IOComm;
using Selbera.Json;
using Newtonsoft.Json;

namespace BrareLia.BizLogic
{
    public static class T01UTCDataLoggingCore
    {
        /// <summary>
        /// Returns the length the device reports for the record's DataFilePath, or 0 if the call is
        /// not correct.
        /// </summary>
        public static int ReadDataLength(UTC atc,TemControlDataLoggingInfo Instance)
        {
            int length = 0;
            var task1 = atc.GetApplicationDataLength(Instance.DataFilePath);
            if (task1.IsCorrect)
            {
                length = task1.Result;
            }

            return length;
        }

        /// <summary>
        /// Returns the length reported for the record's DataImagePath, or 0 on an incorrect call.
        /// </summary>
        public static int ReadImageLength(UTC atc, TemControlDataLoggingInfo Instance)
        {
            int length = 0;
            var task1 = atc.GetApplicationDataLength(Instance.DataImagePath);
            if (task1.IsCorrect)
            {
                length = task1.Result;
            }

            return length;
        }

        /// <summary>
        /// Yields true only once the decoded payload is on disk. A length of 0, an incorrect fetch,
        /// or a thrown exception gives false, and the exception is logged.
        /// </summary>
        public static bool FindAndSaveData(UTC atc, TemControlDataLoggingInfo Instance,string fileName)
        {
            try
            {
                int length = ReadDataLength(atc, Instance);

                if (length == 0) 
                { 
                    return false; 
                }
                var task = atc.GetApplicationDatas(Instance.DataFilePath, 0, length);

                if (task.IsCorrect)
                {
                    Sensor sensor = task.Result;
                    string imageBase64 = sensor.SensorBase64;
                    // Decoding throws FormatException on text that is not Base64; the catch below
                    // logs it and returns false. An existing file at fileName is overwritten.
                    byte[] b = Convert.FromBase64String(imageBase64);
                    using (FileStream fs = File.Create(fileName))
                    {
                        fs.Write(b, 0, b.Length);
                        fs.Close();
                    }
                  

                    return true;
                }
                    

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Yields true only when the payload decodes to an image GDI+ can load and the PNG save
        /// succeeds. Any exception along the way is logged and turns into false.
        /// </summary>
        public static bool FindAndSaveImage(UTC atc, TemControlDataLoggingInfo Instance, string fileName)
        {
            try
            {
                int length = ReadImageLength(atc, Instance);

                if (length == 0)
                {
                    return false;
                }
                var task = atc.GetApplicationDatas(Instance.DataImagePath, 0, length);

                if (task.IsCorrect)
                {
                    Sensor sensor = task.Result;
                    string imageBase64 = sensor.SensorBase64;
                    byte[] b = Convert.FromBase64String(imageBase64);
                    // The stream is disposed only after Save, because an image loaded with
                    // Image.FromStream reads from its stream while in use. PNG is written
                    // regardless of the extension of fileName.
                    using (MemoryStream ms = new MemoryStream(b))
                    {
                        Image img = Image.FromStream(ms);
                        img.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
            return false;
        }

        /// <summary>
        /// isOK becomes false when the count or any single entry fetch is not correct. Successful
        /// entries are still collected, so a partial list is returned. With a failed or zero count
        /// the loop never runs and the list is empty.
        /// </summary>
        public static List<TemControlDataLoggingInfo> GetItemInfoList(UTC atc, out bool isOK)
        {

            int index = 0;
            isOK = true;

            List<TemControlDataLoggingInfo> list = new List<TemControlDataLoggingInfo>();

            var task0 = atc.GetApplicationDataCount("CONTrolcurve");

            if (task0.IsCorrect)
            {
                index = task0.Result;
            }
            else
            {
                isOK = false;
            }

            if (index != 0)
            {
                for (int i = 0; i < index; i++)
                {
                    var task1 = atc.GetApplicationData("CONTrolcurve", i);

                    if (task1.IsCorrect)
                    {
                        string imageBase64 = task1.Result;
                       
                        // The entry text is JSON mapped onto TemControlDataLoggingInfo, whose
                        // paths feed the save methods.
                        var model = JsonConvert.DeserializeObject<TemControlDataLoggingInfo>(imageBase64);

                        list.Add(model);

                       
                    }
                    else
                    {
                        isOK = false;
                    }
                   
                   
                }

               
             }
                

            
            return list;
        }

        /// <summary>
        ///临时文件文件
        /// </summary>
        public static string TemporaryDir
        {
            get
            {
                // Builds the path under the roaming application data folder and creates it when
                // missing, so every read returns an existing directory.
                string path = string.Format(@"{0}\Telveria\Telveria TempFolder", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public static void DeleteTemporaryResourceFolder()
        {
            // Because TemporaryDir creates the folder when read, this always deletes it
            // recursively. A later read recreates it empty.
            if (Directory.Exists(TemporaryDir))
            {
                Directory.Delete(TemporaryDir, true);
            }
        }
    }
}
