using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace LanguageSelect
{
    /// <summary>
    /// The software's language component. The languages offered are read as lists under [Langs]
    /// (SUPPORT_LANGUAGES_NAME: culture names, SUPPORT_LANGUAGES_TEXT: what the dialog shows, both comma
    /// separated) from the user's language file, or from the component's initialize file when the user's
    /// file has none. The initialize file also names the Default culture. The chosen culture is stored in
    /// the user's language file as [Langs] Culture.
    /// </summary>
    public static class SoftwareLangService
    {
        private const string Section = "Langs";

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        private static string languageFilePath;
        private static string defaultLanguage = "en-US";
        private static Color windowBackColor = SystemColors.Control;
        private static List<string> names = new List<string>();
        private static List<string> texts = new List<string>();
        private static CultureInfo current = CultureInfo.CurrentUICulture;

        public static CultureInfo CurrentCultureInfo
        {
            get { return current; }
        }

        public static string CurrentLanguageName
        {
            get { return current.Name; }
        }

        public static bool IsMultiLangsSupport
        {
            get { return names.Count > 1; }
        }

        private static string ReadValue(string path, string key)
        {
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(Section, key, "", temp, 1024, path);
            return temp.ToString().Trim();
        }

        private static List<string> ReadList(string path, string key)
        {
            List<string> list = new List<string>();
            foreach (string item in ReadValue(path, key).Split(','))
            {
                if (item.Trim().Length > 0)
                    list.Add(item.Trim());
            }
            return list;
        }

        /// <summary>
        /// Reads the supported languages and takes the culture stored in the user's language file, or the
        /// default one when none is stored yet.
        /// </summary>
        public static void Initialize(string configFilePath, string softwareLanguageFilePath, Color backColor)
        {
            languageFilePath = softwareLanguageFilePath;
            windowBackColor = backColor;
            names = ReadList(softwareLanguageFilePath, "SUPPORT_LANGUAGES_NAME");
            texts = ReadList(softwareLanguageFilePath, "SUPPORT_LANGUAGES_TEXT");
            if (names.Count == 0)
            {
                names = ReadList(configFilePath, "SUPPORT_LANGUAGES_NAME");
                texts = ReadList(configFilePath, "SUPPORT_LANGUAGES_TEXT");
            }
            string configured = ReadValue(configFilePath, "Default");
            if (configured.Length > 0)
                defaultLanguage = configured;
            SetLanguage(ReadValue(softwareLanguageFilePath, "Culture"));
        }

        public static void SetLanguage()
        {
            SetLanguage(defaultLanguage);
        }

        /// <summary>
        /// Makes the named culture the UI culture of this thread and of threads started later. A name that
        /// is empty or not supported gives the default language (or the first supported one).
        /// </summary>
        public static void SetLanguage(string languageName)
        {
            string name = Supported(languageName) ?? Supported(defaultLanguage) ?? (names.Count > 0 ? names[0] : defaultLanguage);
            current = new CultureInfo(name);
            Thread.CurrentThread.CurrentUICulture = current;
            CultureInfo.DefaultThreadCurrentUICulture = current;
        }

        private static string Supported(string languageName)
        {
            if (string.IsNullOrEmpty(languageName))
                return null;
            if (names.Count == 0)
                return languageName;
            return names.Find(n => string.Equals(n, languageName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Lets the user pick one of the supported languages and stores a changed choice in the user's
        /// language file; it takes effect at the next start. True when the choice was changed.
        /// </summary>
        public static bool ShowLanguageDialog()
        {
            using (Form form = new Form())
            using (ListBox list = new ListBox())
            using (Button ok = new Button())
            using (Button cancel = new Button())
            {
                form.Text = "Language";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new Size(260, 200);
                form.BackColor = windowBackColor;
                list.SetBounds(12, 12, 236, 136);
                for (int i = 0; i < names.Count; i++)
                {
                    list.Items.Add(texts.Count == names.Count ? texts[i] : names[i]);
                    if (string.Equals(names[i], current.Name, StringComparison.OrdinalIgnoreCase))
                        list.SelectedIndex = i;
                }
                list.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(92, 160, 75, 26);
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(173, 160, 75, 26);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.AddRange(new Control[] { list, ok, cancel });

                if (form.ShowDialog() != DialogResult.OK || list.SelectedIndex < 0)
                    return false;
                string chosen = names[list.SelectedIndex];
                if (string.Equals(chosen, current.Name, StringComparison.OrdinalIgnoreCase))
                    return false;
                WritePrivateProfileString(Section, "Culture", chosen, languageFilePath);
                return true;
            }
        }
    }
}
