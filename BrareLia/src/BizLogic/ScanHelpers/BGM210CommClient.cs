/*
 * Finds a USB device by calling USBDevice.Find with 9304 and 1, and reads its COM port name from
 * the device's friendly name. It then builds a device object through reflection. A serial
 * communication object from BGM210Test.dll is constructed with that port, then passed to the
 * constructor of the Selbera.IO.BGM210 type loaded from blePath. Both assemblies are read as bytes
 * from the executing assembly's folder. The created object is cached in _Instance, and failures
 * produce null or an empty port string rather than exceptions.
 */
using System;
using System.Collections.Generic;

namespace BrareLia.BizLogic.ScanHelpers
{
    public class BGM210CommClient
    {
        private static object _Instance = null;

        private static string blePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Selbera.IO.BGM210.dll";

        private static string typeString = "Selbera.IO.BGM210.BGM210Device";

        public static string BGM210Com
        {
            get 
            {
                string Com = string.Empty;

                List<Selbera.IO.USB.DeviceProperties> deviceList = new List<Selbera.IO.USB.DeviceProperties>();

                Selbera.IO.USB.USBDevice.Find(9304, 1, ref deviceList);

                try
	            {
                    if (deviceList.Count > 0)
                    {
                        // For a friendly name "USB Serial (COM5)", splitting on '(' gives "USB
                        // Serial " and "COM5)". Removing ')' leaves "COM5". A name without '('
                        // throws, and the empty catch leaves Com empty. Only the first device
                        // found is used.
                        string[] values = deviceList[0].FriendlyName.Split('(');
                        Com = values[1].Replace(")", "");
                    }
	            }
	            catch
	            {
	            }
          

                return Com;
            }
        }

        public static object Instance
        {
            get
            {
                // A failed attempt returns null without caching anything, so the next access
                // searches and loads again.
                if (_Instance == null )
                {
                    try
                    {
                        // Each read of BGM210Com runs a fresh USB search. It is read again below
                        // when the serial object is constructed.
                        if (string.IsNullOrEmpty(BGM210Com))
                        {
                            return null;
                        }

                        Byte[] bytes1 = System.IO.File.ReadAllBytes(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\BGM210Test.dll");
                        System.Reflection.Assembly assembly1 = System.Reflection.Assembly.Load(bytes1);


                        object Com = System.Activator.CreateInstance(assembly1.GetType("BGM210Test.SerialPortCommunication"),
                            new object[] { BGM210Com });

                        Byte[] bytes = System.IO.File.ReadAllBytes(blePath);  
                        System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(bytes);

                        _Instance = System.Activator.CreateInstance(assembly.GetType(typeString),
                                            new object[] { Com});

                    }
                    catch
                    {
                        return null;                        
                    }
                }

                return _Instance;
            }
        }
    }
}
