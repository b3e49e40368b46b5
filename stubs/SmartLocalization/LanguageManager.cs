// Stand-in for the SmartLocalization SDK: reads the game's language file Resources/Localization/<language>.txt
// (key=value lines) beside the program. A key the file lacks gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();

        public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

        static LanguageManager() { UnityEngine.Host.cleared += () => instance = null; }

        public string LoadedLanguage { get; set; } = "en";

        public string GetTextValue(string key)
        {
            if (!languages.TryGetValue(LoadedLanguage, out Dictionary<string, string> texts))
            {
                texts = new Dictionary<string, string>();
                string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", LoadedLanguage + ".txt");
                foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) texts[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
                languages[LoadedLanguage] = texts;
            }
            return texts.TryGetValue(key, out string value) ? value : null;
        }
    }
}
