/*
 * Gives callers a handle per base name for reading localized strings from one assembly, and
 * forwards every lookup to the LanguageBase singleton. The single-key indexer reads through a
 * ResourceData cache keyed by resource name, so each string is fetched once, under whatever UI
 * culture was current at that time. CultureManager.SetLang clears these caches after it switches
 * language. Lookups that name a language, and calls to GetResourcesString and
 * MatchWithAnyLanguage, bypass the cache.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Collections;


namespace ZalmeVex.Culture
{
    /// <summary>
    /// 以类型安全方式访问本地化资源的强类型资源类。
    /// </summary>
    public class ResourceWrapper
    {

        #region 变量定义
        private string baseName = "";
        private Assembly assembly = null;
        /// <summary>
        /// Cache owned by this wrapper; only ClearCache empties it.
        /// </summary>
        private ResourceData _ResxData = new ResourceData();
        #endregion


        /// <summary>
        /// 返回 语言版本
        /// </summary>
        public string Language
        {
            get
            {
                // Read from the shared singleton, so every wrapper reports the same language.
                return LanguageBase.Instance.CurrentLanguage;
            }
        }

        /// <summary>
        /// 返回 当前语言文化信息
        /// </summary>
        public CultureInfo CurrentCultureInfo
        {
            get
            {
                return LanguageBase.Instance.CurrentCultureInfo;
            }
        }

        /// <summary>
        /// 返回 类实例信息
        /// </summary>
        /// <param name="basename"></param>
        /// <param name="ass"></param>
        public ResourceWrapper(string basename, Assembly ass)
        {
            baseName = basename;
            assembly = ass;
        }


        /// <summary>
        /// 清除缓存资源
        /// </summary>
        public void ClearCache()
        {
            _ResxData.ClearAll();
        }

        /// <summary>
        /// 计算字符串
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetResourcesString(string name)
        {
            // Not cached, unlike this[resxName], so it always reflects the thread's current UI
            // culture.
            return LanguageBase.Instance.GetResourcesString(baseName, assembly, name);
        }

        /// <summary>
        /// 计算字符串
        /// </summary>
        /// <param name="name"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public string GetResourcesString(string name, string lang)
        {
            return LanguageBase.Instance.GetResourcesString(baseName, assembly, name, lang);
        }

        /// <summary>
        /// 判断是否有支持的语言匹配
        /// </summary>
        /// <param name="value"></param>
        /// <param name="resxName"></param>
        /// <returns></returns>
        public bool MatchWithAnyLanguage(string value, string resxName)
        {
            // Compares value with the resource's translations in every language LanguageBase
            // tries, ignoring case.
            return LanguageBase.Instance.MatchWithAnyLanguage(value, resxName, baseName, assembly);
        }
        /// <summary>
        /// 判断是否有支持的语言匹配
        /// </summary>
        /// <param name="value"></param>
        /// <param name="resxName"></param>
        /// <param name="sensitive">设置是否区分大小写</param>
        /// <returns></returns>
        public bool MatchWithAnyLanguage(string value, string resxName, bool sensitive)
        {
            return LanguageBase.Instance.MatchWithAnyLanguage(value, resxName, baseName, assembly,sensitive);
        }

        /// <summary>
        /// 动态索引
        /// </summary>
        public string this[string resxName]
        {
            get
            {
                // Cached, so after a language switch this keeps returning the old text until
                // ClearCache runs.
                return _ResxData[resxName, baseName, assembly];
            }
        }
        public string this[string resxName, string lang]
        {
            get
            {
                // Lookup in the named language that skips the cache.
                return _ResxData[resxName, baseName, assembly, lang];
            }
        }


    }

    /// <summary>
    /// Entries are keyed by resource name alone; each ResourceWrapper owns its own instance, so
    /// strings from different base names do not mix.
    /// </summary>
    class ResourceData
    {
        
        /// <summary>
        /// 清除所有
        /// </summary>
        public void ClearAll()
        {
            resxData.Clear();
        }

        private Hashtable resxData = new Hashtable();

        public string this[string resxName, string baseName, Assembly assembly]
        {
            get
            {
                if (resxData.ContainsKey(resxName))
                {
                    // A cached null or empty result is returned as it is, so a missing resource is
                    // not looked up again until the cache is cleared.
                    return resxData[resxName] as string;
                }
                else
                {
                    string value= LanguageBase.Instance.GetResourcesString(baseName, assembly, resxName);
                    // Stored even when the lookup returned null or an empty string.
                    resxData[resxName] = value;
                    return value;
                }
            }
        }
        public string this[string resxName, string baseName, Assembly assembly, string lang]
        {
            get
            {

                // Never stored in the cache, so every call goes to the resource manager.
                return LanguageBase.Instance.GetResourcesString(baseName, assembly, resxName, lang);
            }
        }

    }
}
