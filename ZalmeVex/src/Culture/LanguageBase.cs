/*
 * Keeps the process-wide language state in a lazily created singleton: the chosen culture name,
 * its CultureInfo, a cache of ResourceManager objects per base name and a cache of CultureInfo
 * objects per culture name. The language comes from the Setting/Lang key of Config\Language.ini
 * beside the executing assembly, or from the thread's UI culture when that file is absent. SetLang
 * installs it as the current thread's UI culture. String lookups go through the cached
 * ResourceManager and turn any exception into an empty string. SetLang with a form reapplies
 * designer resources to that form and walks its controls, menus, toolbars and tool strips.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using ZalmeVex;

namespace ZalmeVex.Culture
{

    /// <summary>
    /// The constructor is private, so callers reach the one instance through Instance, which
    /// creates it on first access.
    /// </summary>
    class LanguageBase
    {
        #region API
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        #endregion
        #region 成员变量
        /// <summary>
        /// Culture names that MatchWithAnyLanguage tries in this order; zh-CN and zh-TW are not
        /// among the names the constructor preloads, so they are built and cached on first lookup.
        /// </summary>
        string[] langArray = { "en-US", "zh-CN", "zh-TW" };
        //语言配置路径
        string langFile = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Config" + "\\" + "Language.ini";
        private static LanguageBase _Instance = null;
        private CultureInfo _CurrentCultureInfo = null;

        /// <summary>
        /// Default until the config file or SetLang supplies a name; CurrentCultureInfo builds its
        /// culture from this value lazily.
        /// </summary>
        private string _CurrentLanguage = "en-US";

        /// <summary>
        /// Keyed by base name only, so the assembly passed on the first lookup for a base name is
        /// the one every later lookup uses.
        /// </summary>
        private Hashtable resourceManagerCollections = new Hashtable();

        /// <summary>
        /// Culture name to CultureInfo cache read by the one-argument indexer.
        /// </summary>
        private Hashtable supportCultureCollections = new Hashtable();
        #endregion

        private LanguageBase()
        {
            // Seeds the culture cache; any other name is added on demand by this[lang].
            supportCultureCollections.Add("en-US", new CultureInfo("en-US"));
            supportCultureCollections.Add("zh-CHS", new CultureInfo("zh-CHS"));
        }

        #region 属性
        /// <summary>
        /// 当前语言
        /// </summary>
        public CultureInfo CurrentCultureInfo
        {
            get
            {
                // Built only if SetLang has not run yet, from _CurrentLanguage, which is en-US
                // until changed; SetLang replaces this field directly.
                if (_CurrentCultureInfo == null)
                {
                    _CurrentCultureInfo = new CultureInfo(_CurrentLanguage);
                }
                return _CurrentCultureInfo;
            }
        }

        public static LanguageBase Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new LanguageBase();
                return _Instance;

            }
        }

        public string CurrentLanguage
        {
            get
            {
                return _CurrentLanguage;
            }
            set
            {
                _CurrentLanguage = value;
                // SetLang assigns _CurrentLanguage again and also switches the thread's UI culture
                // and CurrentCultureInfo.
                SetLang(_CurrentLanguage);
            }
        }


        private string CultureName
        {
            get
            {

                // Name of the current thread's UI culture, which SetLanguageName uses to choose a
                // default.
                return Thread.CurrentThread.CurrentUICulture.TextInfo.CultureName;
            }

        }
        #endregion

        #region 方法
        public void SetLangFromConfig()
        {
            // The read comes before the existence check; when the file is missing, the read yields
            // an empty string and that branch ignores it.
            string language = ReadINI(langFile, "Setting", "Lang");

            if (!File.Exists(langFile))
            {
                SetLanguageName();
            }
            else
            {
                try
                {
                    // The name is assigned first and then checked by constructing a CultureInfo;
                    // if the constructor rejects it, the catch overwrites it with the default
                    // taken from the UI culture, for example zh-TW when the thread's UI culture is
                    // zh-TW.
                    _CurrentLanguage = language;
                    new CultureInfo(_CurrentLanguage);
                }
                catch
                {
                    SetLanguageName();
                }
            }
            // Runs on every path, so the thread's UI culture always ends up set to the chosen
            // name.
            SetLang(_CurrentLanguage);
        }

        public void SetLang(string lang)
        {
            // The CultureInfo is built before any field changes, so an invalid name throws and
            // leaves the previous language in place.
            _CurrentCultureInfo = new CultureInfo(lang);
            // Later ResourceManager.GetString and ApplyResources calls that pass no explicit
            // culture use this one.
            Thread.CurrentThread.CurrentUICulture = _CurrentCultureInfo;
            _CurrentLanguage = lang;
        }

        public void SetLang(string lang, Form form)
        {
            // Must run first so that the resource manager below resolves resources for the new
            // culture.
            SetLang(lang);

            if (form != null)
            {
                //根据 当前窗口创建资源对象
                ComponentResourceManager resources = new ComponentResourceManager(form.GetType());

                // The "$this" key applies the form's own localized properties before its children
                // are visited.
                resources.ApplyResources(form, "$this");

                //循环遍历 当前窗体的所有控件
                AppLang(form, resources);
            }
        }


        public string GetResourcesString(string baseName, Assembly ass, string name)
        {
            // Created and cached on the first lookup for this base name.
            ResourceManager manager = this[baseName, ass];
            try
            {
                // Uses the thread's UI culture set by SetLang; a name absent from the resources
                // returns null rather than throwing, while any exception, such as missing resource
                // files, gives an empty string.
                return manager.GetString(name);
            }
            catch
            {
                return string.Empty;
            }
        }

        public string GetResourcesString(string baseName, Assembly ass, string name, string lang)
        {
            ResourceManager manager = this[baseName, ass];
            try
            {
                // The culture comes from the this[lang] cache, so a name not yet cached is built
                // and stored there; if that construction throws, the catch returns an empty string
                // as well.
                return manager.GetString(name, this[lang]);
            }
            catch
            {
                return string.Empty;
            }
        }

        public bool MatchWithAnyLanguage(string value, string resxName, string baseName, Assembly assembly)
        {
            return MatchWithAnyLanguage(value, resxName, baseName, assembly, false);
        }
        public bool MatchWithAnyLanguage(string value, string resxName, string baseName, Assembly assembly, bool sensitive)
        {
            bool result = false;
            // Unless case-sensitive, both sides are lowercased with the current culture, so value
            // must not be null.
            if (!sensitive)
            {
                value = value.ToLower();
            }

            // Checks the resource named resxName under en-US, zh-CN and zh-TW in turn and stops at
            // the first translation equal to value; for example, value "Save" matches a zh-CN
            // entry "save" when sensitive is false.
            for (int n = 0; n < langArray.Length; n++)
            {
                string rvalue = GetResourcesString(baseName, assembly, resxName, langArray[n]);
                if (!string.IsNullOrEmpty(rvalue))
                {
                    if (!sensitive)
                    {
                        rvalue = rvalue.ToLower();
                    }
                    // An empty value never matches, and the check above already skips empty or
                    // missing translations.
                    if (value != string.Empty && value.Equals(rvalue))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 遍历 父窗口中 控件
        /// </summary>
        /// <param name="control">父窗口</param>
        /// <param name="resources">父窗口的 资源对象</param>
        private void AppLang(Control control, ComponentResourceManager resources)
        {
            // The Form, ToolBar and ToolStrip checks are independent, so a control can pass
            // through more than one branch before its child controls are walked at the end.
            if (control is Form)
            {
                Form frm = (Form)control;

                // Only classic MainMenu items are handled here; the MenuItem overload localizes
                // each one.
                if (frm.Menu != null)
                {
                    foreach (MenuItem menuitem in frm.Menu.MenuItems)
                    {
                        AppLang(menuitem, resources);
                    }
                }
            }
            if (control is ToolBar)
            {
                ToolBar toolBar = control as ToolBar;

                foreach (ToolBarButton toolButton in toolBar.Buttons)
                {
                    // Buttons use their Name as the resource key; their drop-down menus are walked
                    // through the MenuItem overload.
                    resources.ApplyResources(toolButton, toolButton.Name);

                    if (toolButton.DropDownMenu != null)
                    {
                        foreach (MenuItem mnuItem in toolButton.DropDownMenu.MenuItems)
                        {
                            AppLang(mnuItem, resources);
                        }
                    }

                }
            }
            if (control is ToolStrip)
            {
                // The strip itself is localized first, then each item goes to the ToolStripItem
                // overload, which descends into drop-down items.
                resources.ApplyResources(control, control.Name);

                ToolStrip toolstrips = (ToolStrip)control;
                if (toolstrips.Items.Count > 0)
                {

                    foreach (ToolStripItem item in toolstrips.Items)
                    {
                        AppLang(item, resources);
                    }
                }

            }

            // Each child is localized under its Name before recursing, so nested containers are
            // covered at any depth; the top form was already handled with "$this".
            foreach (Control item in control.Controls)
            {
                resources.ApplyResources(item, item.Name);

                AppLang(item, resources);
            }
        }

        private void AppLang(ToolStripItem toolstrips, ComponentResourceManager resources)
        {
            // Drop-down items recurse into their DropDownItems, so nested submenus are reached.
            resources.ApplyResources(toolstrips, toolstrips.Name);
            if (toolstrips is ToolStripDropDownItem)
            {
                foreach (ToolStripItem item in ((ToolStripDropDownItem)toolstrips).DropDownItems)
                {
                    AppLang(item, resources);
                }
            }
        }

        private void AppLang(MenuItem mnuItem, ComponentResourceManager resources)
        {
            // The resource key comes from Tag, or is the empty string when Tag is null.
            string key = "";
            if (mnuItem.Tag != null)
                key = mnuItem.Tag.ToString();

            resources.ApplyResources(mnuItem, key);

            if (mnuItem.MenuItems.Count > 0)
            {
                foreach (MenuItem item in mnuItem.MenuItems)
                {
                    AppLang(item, resources);
                }
            }

        }

        private void AppLang(ToolStripMenuItem item, ComponentResourceManager resources)
        {
            if (item != null)
            {
                resources.ApplyResources(item, item.Name);

                if (item.DropDownItems.Count > 0)
                {

                    foreach (ToolStripMenuItem o in item.DropDownItems)
                    {
                        AppLang(o, resources);
                    }
                }
            }
        }


        private void SetLanguageName()
        {
            // Maps the UI culture: zh-CHS or zh-CN gives zh-CN, zh-TW gives zh-TW, and anything
            // else, such as fr-FR, gives en-US.
            if (CultureName.Equals("zh-CHS") || CultureName.Equals("zh-CN"))
            {
                _CurrentLanguage = "zh-CN";
            }
            else if (CultureName.Equals("zh-TW"))
            {
                _CurrentLanguage = "zh-TW";
            }
            else
            {
                _CurrentLanguage = "en-US";
            }

        }
        //写INI文件
        public void WriteINI(string filename, string section, string key, string value)
        {
            // Unlike CSTINI, the file path is passed on each call rather than stored.
            WritePrivateProfileString(section, key, value, @filename);
        }
        //读INI文件
        public string ReadINI(string filename, string section, string key)
        {
            // Same 255-character limit as CSTINI.Read; a missing file, section or key returns an
            // empty string.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, @filename);
            return temp.ToString();
        }
        #endregion

        private CultureInfo this[string lang]
        {
            get
            {
                CultureInfo culinfo = null;
                // Returns the cached CultureInfo when present; otherwise the name is constructed
                // and added, and an invalid name throws before anything is added.
                if (supportCultureCollections.ContainsKey(lang))
                {
                    culinfo = supportCultureCollections[lang] as CultureInfo;
                }
                if (culinfo == null)
                {
                    culinfo = new CultureInfo(lang);
                    supportCultureCollections.Add(lang, culinfo);
                }
                return culinfo;
            }
        }

        private ResourceManager this[string baseName, Assembly ass]
        {
            get
            {
                ResourceManager manager = null;
                if (resourceManagerCollections.ContainsKey(baseName))
                {
                    manager = resourceManagerCollections[baseName] as ResourceManager;
                }
                if (manager == null)
                {
                    // Building the manager does not load any resources; missing resources only
                    // show up later in GetString, where the callers catch them.
                    manager = new ResourceManager(baseName, ass);
                    resourceManagerCollections.Add(baseName, manager);
                }
                return manager;
            }
        }

    }
}
