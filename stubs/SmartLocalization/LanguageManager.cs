// Stand-in for the SmartLocalization library's LanguageManager: KEY=text lines of Resources/Localization/Language.<code>.txt.
using System;
using System.Collections.Generic;
using System.IO;
namespace SmartLocalization
{
    public class LanguageManager
    {
        public static LanguageManager Instance { get; } = new LanguageManager();
        Dictionary<string, string> texts;
        public void ChangeLanguage(string code)
        {
            texts = new Dictionary<string, string>();
            string f = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Language." + code + ".txt");
            if (File.Exists(f))
                foreach (string l in File.ReadAllLines(f))
                    if (l.IndexOf('=') > 0) texts[l.Substring(0, l.IndexOf('='))] = l.Substring(l.IndexOf('=') + 1);
        }
        public string GetTextValue(string key)
        {
            if (texts == null) ChangeLanguage("en");
            return texts.TryGetValue(key, out string t) ? t : key;
        }
    }
}
