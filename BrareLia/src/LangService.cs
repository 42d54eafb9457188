/*
 * Holds the application's language settings: a table of chart fonts for each supported culture,
 * the localized resource accessor, the fixed paths of the language INI files, and the startup
 * routine that picks the UI language. SetLang passes the component config file, the user profile
 * and a window color to LanguageSelect.SoftwareLangService. It then sets the language from the
 * profile, from a legacy file, or from that service's own default. CurrentLangName and
 * CurrentCultureInfo read back whatever that service holds, so they reflect SetLang's choice only
 * after it has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using BrareLia.BizLogic;
using BrareLia.Base;

namespace BrareLia
{    
    public class LangService
    {
        /// <summary>
        /// Keyed by the same three culture names as SupportLanguages, so any value CurrentLangName
        /// returns is a key in this table.
        /// </summary>
        public static Dictionary<string, Font> ChartFontDicts = new Dictionary<string, Font>();

        /// <summary>
        /// Static field initializers run before this body, so ChartFontDicts already exists when
        /// the fonts are added.
        /// </summary>
        static LangService()
        {
            ChartFontDicts.Add("en-US", new Font("Calibri", 15, FontStyle.Bold, GraphicsUnit.Point, 0));
            ChartFontDicts.Add("zh-CN", new Font("宋体", 10.5f, FontStyle.Bold));
            ChartFontDicts.Add("zh-TW", new Font("宋体", 10.5f, FontStyle.Bold));
        }

        public static ResourceHelper Resources = ResourceHelper.Create("BrareLia.Resources", typeof(LangService).Assembly);
        public readonly static List<string> SupportLanguages = new List<string> { "en-US", "zh-CN", "zh-TW" };

        public static System.Globalization.CultureInfo CurrentCultureInfo
        {
            // Unlike CurrentLangName, no fallback is applied here.
            get { return LanguageSelect.SoftwareLangService.CurrentCultureInfo; }
        }

        public static System.String CurrentLangName
        {
            get {
                var currentLang = LanguageSelect.SoftwareLangService.CurrentLanguageName;
                // Empty or unsupported names fall back to en-US: fr-FR or a null name both return
                // en-US, while zh-TW is returned unchanged.
                if (string.IsNullOrEmpty(currentLang) || !SupportLanguages.Contains(currentLang))
                    return "en-US";
                else
                    return currentLang;
            }
        }

        public static System.String LanguageComponentConfigFilePath
        {
            get
            {
                // Resolved against the executable's folder, not the per-user profile.
                return Application.StartupPath + @"\Config\Langs\LangsInitialize.ini";
            }
        }

        public static System.String SoftwareLanguageFilePath
        {
            get
            {
                // The user profile, the same file Program.MigrateDBAndConfig seeds with the Langs
                // section.
                return GlobalParameters.ProfileFilePath;
            }
        }

        public static System.String OldLanguageFilePathNew
        {
            get
            {
                return Application.StartupPath + @"\Config\Langs\Lang.ini";
            }
        }

        public static System.String OldLanguageFilePath
        {
            get
            {
                // The oldest language file, which SetLang reads only when the newer
                // Config\Langs\Lang.ini is absent.
                return Application.StartupPath + @"\Data\Lang.ini";
            }
        }

        public static System.Drawing.Color LanguageWindowBackColor
        {
            get
            {
                return Color.FromArgb(223, 233, 245);
            }
        }

        public static void SetLang()
        {
            try
            {
                LogWrapper.Info("Initialize language components......");
                // The service receives the component config, the profile and the window color
                // before any SetLanguage call below.
                LanguageSelect.SoftwareLangService.Initialize(LanguageComponentConfigFilePath, SoftwareLanguageFilePath, LanguageWindowBackColor);

                string defaultLanguage = Utilities.ReadINIValue(SoftwareLanguageFilePath, "Langs", "Culture");
                if (string.IsNullOrEmpty(defaultLanguage))
                {
                    // The Data\Lang.ini value is used only while Config\Langs\Lang.ini is missing;
                    // when both exist, the service's parameterless default applies instead.
                    if (System.IO.File.Exists(OldLanguageFilePath) && !System.IO.File.Exists(OldLanguageFilePathNew))
                    {
                        string oldDefaultLanguage = Utilities.ReadINIValue(OldLanguageFilePath, "Lang", "Default");
                        Utilities.WriteINIValue(SoftwareLanguageFilePath, "Langs", "Culture", oldDefaultLanguage);
                        LanguageSelect.SoftwareLangService.SetLanguage(oldDefaultLanguage);
                    }
                    else
                    {
                        LanguageSelect.SoftwareLangService.SetLanguage();
                    }
                }
                else
                {
                    LanguageSelect.SoftwareLangService.SetLanguage(defaultLanguage);
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged and swallowed, so callers never see an exception from
                // here.
                LogWrapper.Exception(ex);
            }
        }
    }
}
