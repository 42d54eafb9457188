/*
 * Describes an installed module: whether it is valid, its upper and lower range with a unit, its
 * serial number and its version.
 */
using ProtoBuf;
namespace Selbera.Comm.Devices.Moduel
{
     [ProtoContract]
    public class ModuleDetails
    {
         public bool IsValid { get; set; }
         public float Up { get; set; }

         public float Down { get; set; }
         public string Unit { get; set; }
        /// <summary>
        /// 模块序列号
        /// </summary>
         public string SN { get; set; }
        /// <summary>
        /// 模块版本
        /// </summary>
         public string ModuleVersion { get; set; }

         /// <summary>
         /// Assigns the values as given; Up is not compared with Down.
         /// </summary>
         public ModuleDetails(bool isvalid,float up, float down, string unit, string sn, string version)
        {
           IsValid=isvalid;
           Up = up;
           Down = down;
           Unit = unit;
           SN = sn;
           ModuleVersion = version;
        }
         /// <summary>
         /// Sets only the validity flag, so Up and Down stay 0 and Unit, SN and ModuleVersion stay
         /// null.
         /// </summary>
         public ModuleDetails(bool isvalid)
         {
             IsValid = isvalid;
             
         }
    }
}
