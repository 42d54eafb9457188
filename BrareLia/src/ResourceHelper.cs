/*
 * Caches one ResourceHelper per resource base name in a static Hashtable and returns localized
 * strings by key. Create returns the cached instance for a name, making one on first use. Each
 * instance builds its ResourceManager on its first lookup and reuses it after that. Lookups use
 * the current UI culture or a culture name that is passed in.
 */
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Globalization;

namespace BrareLia  
{
     /// <summary>
     /// The constructor is private, so instances come only from Create.
     /// </summary>
     public class ResourceHelper 
     {
          /// <summary>
          /// 加载Resource资源
          /// </summary>
          /// <param name="basename"></param>
          /// <param name="ass"></param>
          /// <returns></returns>
          public static ResourceHelper Create(string basename, Assembly ass) 
          {
               ResourceHelper ins = null;
               // The cache is keyed by base name only, so a later Create with the same name but a
               // different assembly returns the first instance, bound to the first assembly.
               if (!InstanceCollections.Contains(basename))
               {
                    ins = new ResourceHelper(basename, ass);
                    InstanceCollections.Add(basename, ins);
               }
               else 
               {
                    ins = InstanceCollections[basename] as ResourceHelper;
               }
               return ins;
          }
          /// <summary>
          /// 清除缓存
          /// </summary>
          public static void ClearAllResourceWrapper() 
          {
               // Instances already handed out keep working with their own ResourceManager; the
               // next Create for any name builds a new one.
               InstanceCollections.Clear();
          }
          /// <summary>
          /// 移除Resource资源
          /// </summary>
          /// <param name="basename"></param>
          public static void RemoveResourceWrapper(string basename) 
          {
               // Removing a name that is not cached does nothing.
               if (InstanceCollections.ContainsKey(basename)) 
               {
                    InstanceCollections.Remove(basename);
               }
          }
          /// <summary>
          /// Resource资源映射缓存
          /// </summary>
          private static Hashtable InstanceCollections = new Hashtable();

          
          private string baseName = "";
          private Assembly assembly = null;
          /// <summary>
          /// Created on the first string lookup, not in the constructor.
          /// </summary>
          private ResourceManager rm;

          private ResourceHelper(string basename, Assembly ass) 
          {
               this.baseName = basename;
               this.assembly = ass;
          }
          /// <summary>
          /// 根据key值获取value值
          /// </summary>
          /// <param name="name"></param>
          /// <returns></returns>
          public string GetResourcesString(string name) 
          {
               if (rm == null) 
               {
                    rm = new ResourceManager(baseName, assembly);
               }
               try
               {
                    // A missing key yields null from GetString, while exceptions, such as a base
                    // name with no matching resources, are turned into an empty string.
                    string rv = rm.GetString(name);
                    return rv;
               }
               catch
               {
                    return string.Empty;
               }

          }
          /// <summary>
          /// 根据key值和language获取value值
          /// </summary>
          /// <param name="name"></param>
          /// <param name="lang"></param>
          /// <returns></returns>
          public string GetResourcesString(string name, string lang) 
          {
               if (rm == null) 
               {
                    rm = new ResourceManager(baseName, assembly);
               }
               try
               {
                    // An unknown culture name makes the CultureInfo constructor throw, which
                    // returns an empty string. A known culture without its own entry falls back
                    // through its parent cultures.
                    string rv = rm.GetString(name,new CultureInfo(lang));
                    return rv;
               }
               catch
               {
                    return string.Empty;
               }

          }
          /// <summary>
          /// 重载，根据key值获取value值
          /// </summary>
          /// <param name="resxName"></param>
          /// <returns></returns>
          public string this[string resxName]
          {
               get
               {
                    return GetResourcesString(resxName);
               }
          }
          /// <summary>
          /// 重载，根据key值和language获取value值
          /// </summary>
          /// <param name="resxName"></param>
          /// <param name="lang"></param>
          /// <returns></returns>
          public string this[string resxName, string lang]
          {
               get
               {
                    return GetResourcesString(resxName,lang);
               }
          }
     }
}
