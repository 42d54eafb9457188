/*
 * Hands out one shared ResourceHelper per base name and reads localized strings through it. The
 * first Create call for a name decides where that helper reads from. With the assembly overload
 * and a non-null assembly it builds its own ResourceManager; otherwise it falls back to the
 * project's Resources manager. The lookup methods and indexers read a string in the stored
 * culture, a culture given by code string, or a given CultureInfo. Any exception is logged and
 * turned into an empty string. Entries can be removed one at a time or all together, so that the
 * next Create builds a fresh helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.Data.Common;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Design;
using System.Globalization;

using BrareLia.Properties;

namespace BrareLia.BizLogic
{
    public class ResourceHelper
    {
        /// <summary>
        /// Keyed by base name only, so a later Create with the same name but a different assembly
        /// or culture returns the first instance unchanged.
        /// </summary>
        static Hashtable InstanceCollections = new Hashtable();
        public static ResourceHelper Create(string basename, Assembly ass)
        {
            ResourceHelper obj = null;
            // Check-then-add means repeated calls for the same name keep returning that first
            // cached helper.
            if (!InstanceCollections.Contains(basename))
            {
                obj = new ResourceHelper(basename, ass);
                InstanceCollections.Add(basename, obj);
            }
            else
            {
                obj = InstanceCollections[basename] as ResourceHelper;
            }
            return obj;
        }

        public static ResourceHelper Create(string basename, CultureInfo culture)
        {
            ResourceHelper obj = null;
            if (!InstanceCollections.Contains(basename))
            {
                obj = new ResourceHelper(basename, culture);
                InstanceCollections.Add(basename, obj);
            }
            else
            {
                obj = InstanceCollections[basename] as ResourceHelper;
            }
            return obj;
        }

        public static void ClearAllResourceWrapper()
        {
            InstanceCollections.Clear();
        }

        public static void RemoveResourceWrapper(string basename)
        {
            if (InstanceCollections.ContainsKey(basename))
            {
                InstanceCollections.Remove(basename);
            }
        }

        private string baseName = "";
        private Assembly assembly = null;
        /// <summary>
        /// Left null by the assembly constructor, in which case ResourceManager.GetString uses the
        /// current UI culture.
        /// </summary>
        private CultureInfo culture = null;
        private ResourceManager manager = null;
        private ResourceHelper(string basename, CultureInfo culture)
        {
            this.baseName = basename;
            this.culture = culture;
        }

        private ResourceHelper(string basename, Assembly ass)
        {
            this.baseName = basename;
            this.assembly = ass;
            // A null assembly leaves manager null, so every lookup falls back to the project's
            // Resources manager.
            if (ass != null)
            {
                this.manager = new ResourceManager(basename, ass);
            }
        }

        /// <summary>
        /// 获取指定字符的当前语言资源
        /// </summary>
        /// <param name="name">字符串名</param>
        /// <returns></returns>
        public string GetResourcesString(string name)
        {
            try
            {
                // A name that is missing yields null from GetString, not an empty string; only a
                // thrown exception gives string.Empty.
                return (this.manager ?? Resources.ResourceManager).GetString(name, this.culture);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return string.Empty;
            }            
        }
       
       public string GetResourcesString(string name, string lang)
       {
           try
           {
               // A code such as "zh-CN" is turned into a culture here, and an unknown code throws,
               // which lands in the catch and returns string.Empty.
               return (this.manager ?? Resources.ResourceManager).GetString(name, new CultureInfo(lang));
           }
           catch (Exception ex)
           {
               LogWrapper.Exception(ex);
               return string.Empty;
           }
       }

        /// <summary>
        /// 获取指定字符的指定语言资源
        /// </summary>
        /// <param name="name">字符串名</param>
        /// <param name="culture">zh-CN en-us 等</param>
        /// <returns></returns>
        public string GetResourcesString(string name, CultureInfo culture)
        {
            try
            {
                return (this.manager ?? Resources.ResourceManager).GetString(name, culture);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取资源文件中指定词条的当前语言版本
        /// 需要注意的是当前语言文档中必须有该词条
        /// </summary>
        /// <param name="resxName"></param>
        /// <returns></returns>
        public string this[string resxName]
        {
            get
            {
                // Uses the culture stored at construction.
                return GetResourcesString(resxName);
            }
        }

        /// <summary>
        /// 获取资源文件中指定词条的对应语言版本
        /// 需要注意的是当对应语言版本文档中必须有该词条
        /// </summary>
        /// <param name="resxName"></param>
        /// <returns></returns>
        public string this[string resxName,string lang]
        {
            get
            {
                return GetResourcesString(resxName,lang);
            }
        }

        /// <summary>
        /// 获取资源文件中指定词条的对应语言版本
        /// 需要注意的是当对应语言版本文档中必须有该词条
        /// </summary>
        /// <param name="resxName"></param>
        /// <returns></returns>
        public string this[string resxName, CultureInfo culture]
        {
            get
            {
                return GetResourcesString(resxName, culture);
            }
        }
    }
}
