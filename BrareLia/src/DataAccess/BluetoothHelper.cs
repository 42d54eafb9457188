/*
 * Keeps a list of Bluetooth device settings as one JSON array in a single file at a global path,
 * and decides from the OS major version whether the system BLE stack can be used. Read and Write
 * each handle the whole file at once. Delete is built from them: it reads every setting, drops the
 * ones with a matching MAC and writes the rest back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Newtonsoft.Json;

namespace BrareLia.DataAccess
{

    public class BluetoothHelper
    {
        /// <summary>
        /// One device entry. The file holds a JSON array of these.
        /// </summary>
        public class BluetoothCommunicationSetting
        {
            public string MAC { get; set; }
            public int AdvVersion { get; set; }
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public string ServiceUuid { get; set; }
            public string CharacteristicUuid { get; set; }

            // 要使用这个uuid写入时才需要搜索这个服务下的特征值
            public string WriteCharacteristicUuid { get; set; }

            // 对应桌面应用用地址（蓝牙5.0广播通信的模块必须要设置这个地址来连接）
            public UInt64 Address { get; set; }

            // 保存设备类型 枪或者蓝牙透传
            public string deviceType { get; set; }
        }


        public static List<BluetoothCommunicationSetting> Read()
        {
            // Starts empty, so a missing file or any read or parse error gives an empty list
            // instead of an exception.
            List<BluetoothCommunicationSetting> data = new List<BluetoothCommunicationSetting>();
                      
            try
            {
                if (System.IO.File.Exists(Base.GlobalParameters.BLEFilePath))
                {
                    string txt = System.IO.File.ReadAllText(Base.GlobalParameters.BLEFilePath);

                    data = JsonConvert.DeserializeObject<List<BluetoothCommunicationSetting>>(txt);
                }
            }
            catch
            {; }
            
            return data;
        }

        public static bool Write(List<BluetoothCommunicationSetting>list)
        {
            // A null list clears the file to empty text instead of writing JSON.
            if (list == null)
            {
                System.IO.File.WriteAllText(Base.GlobalParameters.BLEFilePath, "", Encoding.UTF8);
                return true;
            }

            try
            {
                string txt = JsonConvert.SerializeObject(list);

                System.IO.File.WriteAllText(Base.GlobalParameters.BLEFilePath, txt, Encoding.UTF8);

                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return false;
        }

        /// <summary>
        /// Removes the stored settings of the device with this MAC.
        /// </summary>
        public static bool Delete(string mac)
        {
            // The ?? covers Read returning null, which is what deserializing a file that holds
            // JSON null gives.
            List<BluetoothCommunicationSetting> list = Read() ?? new List<BluetoothCommunicationSetting>();
            // Removes every entry whose MAC equals the argument, so duplicates go together. With
            // no match, the file is still rewritten, unchanged.
            list.RemoveAll(t => t.MAC == mac);
            return Write(list);
        }

        //检测是使用蓝牙服务器还是SPABLE 服务器
        public static bool GetCanUseSystemBLE()
        { 
            bool isOK = false;
            
            string os = Dpi.DpiHelper.GetOSVersion();
            // Only the part before the first dot is compared: "10.0.19041" gives 10 and true, and
            // "6.1.7601" gives 6 and false.
            var arr = os.Split('.').ToArray();
            if (Convert.ToInt32(arr[0]) >= 10)
                isOK = true;

            return isOK;
        }
    }
}
