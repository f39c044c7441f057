// Replacement for Lean Localization: phrases read from Data/Lang/<Language>.txt ("Name = Text" lines), one file per language.
using System;
using System.Collections.Generic;
using System.IO;

namespace Lean.Localization
{
    public static class LeanLocalization
    {
        static readonly Dictionary<string, Dictionary<string, string>> languages = Load();
        static string current = "English";

        static Dictionary<string, Dictionary<string, string>> Load()
        {
            var all = new Dictionary<string, Dictionary<string, string>>();
            string dir = Path.Combine(AppContext.BaseDirectory, "Data", "Lang");
            if (!Directory.Exists(dir)) return all;
            foreach (string file in Directory.GetFiles(dir, "*.txt"))
            {
                var phrases = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf(" = ", StringComparison.Ordinal);
                    if (eq <= 0) continue;
                    phrases[line.Substring(0, eq).Trim()] = line.Substring(eq + 3).Trim().Replace("\\n", "\n");
                }
                all[Path.GetFileNameWithoutExtension(file)] = phrases;
            }
            return all;
        }

        // A language with no phrase file is ignored and the current one is kept.
        public static void SetCurrentLanguageAll(string newLanguage)
        {
            if (newLanguage != null && languages.ContainsKey(newLanguage)) current = newLanguage;
        }

        public static string GetTranslationText(string name, string fallback = null)
        {
            return name != null && languages.TryGetValue(current, out var phrases) && phrases.TryGetValue(name, out string text) ? text : fallback;
        }
    }
}
