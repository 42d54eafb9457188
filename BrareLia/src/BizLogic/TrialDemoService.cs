/*
 * Enforces a trial period by keeping a start time and a last-run time in binary-serialized record
 * files at two paths. On the first run, IsAllowed creates the record. After that it rejects a
 * clock earlier than either stored time, or an elapsed day count at or past the allowed days,
 * which come from a separate days file or a default. On success it stores the new last-run time
 * and publishes the days left in GlobalParameters. UpdatePermissionData only moves the last-run
 * time forward, never denying use. Reads take the first path that deserializes, while writes go to
 * both paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrareLia.Base;
using BrareLia.TrailDemoBase;
using ClassLibrary1;
using System.Data.SQLite;

namespace BrareLia.BizLogic
{
    [Serializable]
    public class TrialDemoService
    {
        /// <summary>
        /// Both paths hold copies of the same record.
        /// </summary>
        public static List<string> path = new List<string>() { GlobalParameters.PermissionTimeFilePath1, GlobalParameters.PermissionTimeFilePath2 };

        /// <summary>
        /// 读取时间文件，读取授权数据文件，记录开始时间和试用时间。当时间超过试用天数，提示不允许使用。
        /// </summary>
        /// <returns>true 运行；false 不允许运行</returns>
        public static bool IsAllowed()
        {
            // Cleared first, so every false return leaves no days-left text.
            GlobalParameters.TrailDemoDaysLeft = "";
            bool isFirstRunning = true;
            // 那么判断记录文件是否存在，如果存在，则继续，如果不存在，就重新创建文件，并且返回为true。
            for (int i = 0; i < path.Count; i++)
            {
                // Any one existing file means the trial has already started.
                if (File.Exists(path[i]))
                {
                    isFirstRunning = false;
                }
            }

            // 如果记录文件都不存在，判断是第一次运行，表示试用开始。运行写入文件时间，剩余试用天数为默认天数减一。返回true
            if (isFirstRunning)
            {
                // This is day one of the trial: with a default of 30 days, 29 are reported as
                // left.
                WritePermissionTimeFile(new PermissionTimeData(DateTime.Now, DateTime.Now));
                GlobalParameters.TrailDemoDaysLeft = (GlobalParameters.TrailDemoDefaultDays - 1).ToString();
                return true;
            }
            else
            {
                // 如果记录文件存在，则读记录文件的开始时间和上次结束时间，并获取当前时间
                PermissionTimeData times = ReadPermissionDataFile();
                if (times == null)
                {
                    // An existing but unreadable record denies use rather than restarting the
                    // trial.
                    return false;
                }
                DateTime startTime = times.StartTime;
                DateTime lastTime = times.LastTime;

                // 如果当前时间早于开始时间或者早于上次运行时间，就返回false
                if (startTime > DateTime.Now || lastTime > DateTime.Now)
                {
                    // A clock set earlier than the start or the last recorded run denies use.
                    return false;
                }

                TimeSpan upTime = DateTime.Now - startTime;
                // TimeSpan.Days counts whole days only, so 9 days and 23 hours gives 9.
                int DuringDay = upTime.Days;
                int DaysDurate;
                // 如果允许的时间文件不存在，使用默认试用天数
                if (!File.Exists(GlobalParameters.PermissionDaysNum))
                {
                    DaysDurate = GlobalParameters.TrailDemoDefaultDays;
                }
                else
                {
                    DataToSeri readTimes = ReadPermissionTimeFile();
                    if (readTimes == null)
                    { DaysDurate = GlobalParameters.TrailDemoDefaultDays; }
                    else
                    {
                        // Date4 of the days file supplies the allowed day count. A missing or
                        // unreadable file uses the default instead.
                        DaysDurate = readTimes.Date4;
                    }
                }

                // 如果开始时间距当前时间大于试用时间，就返回false。否则继续向下走
                if (DuringDay >= DaysDurate)
                {
                    // Example: with 30 allowed days, 10 elapsed days are allowed with 30 - 10 - 1
                    // = 19 left. At 30 elapsed days, use is denied.
                    return false;
                }
                else
                {
                    // 更新结束时间为当前时间，重写记录文件，剩余天数为gTime -DuringDay，返回true
                    lastTime = DateTime.Now;
                    // Storing the current time as LastTime moves the rollback check forward for
                    // the next start.
                    WritePermissionTimeFile(new PermissionTimeData(startTime, lastTime));
                    GlobalParameters.TrailDemoDaysLeft = (DaysDurate - DuringDay - 1).ToString();
                    return true;
                }
            }
        }
        /// <summary>
        /// 读取数据文件，并转换成userdata
        /// </summary>
        /// <returns>userdata</returns>
        public static PermissionTimeData ReadPermissionDataFile()
        {
            for (int i = 0; i < path.Count; i++)
            {
                if (File.Exists(path[i]))
                {
                    try
                    {
                        // The whole file is read into one buffer and deserialized. An exception is
                        // logged and the next path is tried.
                        using (FileStream fs = new FileStream(path[i], FileMode.Open))
                        {
                            byte[] buf = new byte[fs.Length];
                            fs.Read(buf, 0, buf.Length);
                            PermissionTimeData time = SerializerFactory.BinaryDeserialize(typeof(PermissionTimeData), buf) as PermissionTimeData;
                            if (time != null)
                                return time;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
            }
            return null;
        }
        public static DataToSeri ReadPermissionTimeFile()
        {
            string path = GlobalParameters.PermissionDaysNum;
            if (File.Exists(path))
            {
                try
                {
                    // Any failure is swallowed and yields null, which IsAllowed treats as the
                    // default day count.
                    using (FileStream fs = new FileStream(path,FileMode.Open))
                    {
                        byte[] buf = new byte[fs.Length];
                        fs.Read(buf, 0, buf.Length);
                        DataToSeri time = SerializerFactory.BinaryDeserialize(typeof(DataToSeri), buf) as DataToSeri;
                        if(time != null)
                        return time;
                    }
                }
                catch
                {

                }
            }
            return null;
        }
        /// <summary>
        /// 写文件，保存userdata
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool WritePermissionTimeFile(PermissionTimeData data)
        {
            int count = 0;
            for (int i = 0; i < path.Count; i++)
            {
                try
                {
                    string dirName = Path.GetDirectoryName(path[i]);
                    if (!Directory.Exists(dirName))
                    {
                        // Missing folders are created before writing.
                        Directory.CreateDirectory(dirName);
                    }
                    byte[] buf = SerializerFactory.BinarySerializeTobyte(data);
                    if (buf != null)
                    {
                        // FileMode.Create replaces any existing file with the new record.
                        using (FileStream fs = new FileStream(path[i], FileMode.Create))
                        {
                            fs.Write(buf, 0, buf.Length);
                        }
                    }
                    count++;
                }
                catch
                {
                }
            }
            // True only when both paths got through without an exception. A path that fails is
            // skipped silently.
            if (count == 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 在软件启动时，更新授权记录文件，如果记录文件距现在更早，则更新记录文件结束时间为现在
        /// </summary>
        public static void UpdatePermissionData()
        {
            // 那么判断记录文件是否存在，如果存在，则做更新
            bool isFirstRunning = true;
            for (int i = 0; i < path.Count; i++)
            {
                if (File.Exists(path[i]))
                {
                    isFirstRunning = false;
                }
            }

            // When no record exists, one is created, just as on a first run.
            if (isFirstRunning)
            {
                WritePermissionTimeFile(new PermissionTimeData(DateTime.Now, DateTime.Now));
            }
            else
            {
                // 如果记录文件存在，则读记录文件的开始时间和上次结束时间，并获取当前时间
                PermissionTimeData times = ReadPermissionDataFile();
                // An unreadable record is left as it is.
                if (times == null)
                { return; }
                DateTime startTime = times.StartTime;
                DateTime lastTime = times.LastTime;

                // LastTime never moves backward, so a clock set back keeps the later stored time.
                if (DateTime.Now > lastTime)
                {
                    lastTime = DateTime.Now;
                    WritePermissionTimeFile(new PermissionTimeData(startTime, lastTime));
                }
            }
        }
    }
}
