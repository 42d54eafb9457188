#region 命名空间

using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
#endregion

namespace ZalmeVex.Culture
{
	/// <summary>
	/// 语言类型枚举
	/// </summary>
	public enum LanauageName
	{
		/// <summary>
		/// 英文
		/// </summary>
		English,
		/// <summary>
		/// 中文
		/// </summary>
		Chinese,
        /// <summary>
        /// 繁体
        /// </summary>
        Taiwan
	};

	/// <summary>
	/// 提供对本地化切换及资源获取操作
	/// </summary>
	public class CultureManager
	{
		/// <summary>
		/// 多语言实例集合
		/// </summary>
		private static Hashtable InstanceCollections = new Hashtable();

		/// <summary>
		/// 返回 当前语言文化信息
		/// </summary>
		public static CultureInfo CurrentCultureInfo
		{
			get
			{
				return LanguageBase.Instance.CurrentCultureInfo;
			}
		}

		/// <summary>
		/// 设置语言
		/// </summary>
		public static void SetLang()
		{
			LanguageBase.Instance.SetLangFromConfig();
		}

		/// <summary>
		/// 设置语言
		/// </summary>
		/// <param name="lang">语言[en-US,zh-CHS]</param>
		public static void SetLang(string lang)
		{
            LanguageBase.Instance.SetLang(lang);

            //清除缓存
			IDictionaryEnumerator dict = InstanceCollections.GetEnumerator();
			while(dict.MoveNext())
			{
				if(dict.Value == null) continue;

				ResourceWrapper wrapper = dict.Value as ResourceWrapper;
				wrapper.ClearCache();
			}
		}

		/// <summary>
		/// 设置语言
		/// </summary>
		/// <param name="lang">语言[en-US,zh-CHS]</param>
		/// <param name="form">窗口</param>
		public static void SetLang(string lang, Form form)
		{
			// Switches the language and re-translates the form before caches are cleared, so later
			// indexer reads fetch the new text.
			LanguageBase.Instance.SetLang(lang, form);

            //清除缓存
			IDictionaryEnumerator dict = InstanceCollections.GetEnumerator();
			while(dict.MoveNext())
			{
				// A Hashtable can hold a null value; such entries are skipped.
				if(dict.Value == null) continue;

				ResourceWrapper wrapper = dict.Value as ResourceWrapper;
				wrapper.ClearCache();
			}
		}

		/// <summary>
		/// 标识资源
		/// </summary>
		/// <param name="basename"></param>
		/// <param name="ass"></param>
		/// <returns></returns>
		public static ResourceWrapper Create(string basename, Assembly ass)
		{
			ResourceWrapper warpper = null;
			// One wrapper per base name; a later call with another assembly returns the wrapper
			// built for the first.
			if(!InstanceCollections.Contains(basename))
			{
				warpper = new ResourceWrapper(basename, ass);
				InstanceCollections.Add(basename, warpper);
			}
			else
			{
                warpper = InstanceCollections[basename] as ResourceWrapper;
			}
			return warpper;
		}

        /// <summary>
        /// 清所所有
        /// </summary>
        public static void ClearAll()
        {
            // Drops wrappers only; resource managers cached inside LanguageBase stay alive.
            InstanceCollections.Clear();
        }
        /// <summary>
        /// 清除指定的 资源
        /// </summary>
        /// <param name="basename"></param>
        public static void Remove(string basename)
        {
            if (InstanceCollections.ContainsKey(basename))
            {
                InstanceCollections.Remove(basename);
            }
        }


	}
}
