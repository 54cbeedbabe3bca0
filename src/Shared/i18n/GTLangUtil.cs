using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Shared.Util;

namespace Shared.i18n
{
    /// <summary>
    /// The texts of the program in the language chosen. Each language is a string table in the
    /// folder i18N beside the program, named &lt;name&gt;.&lt;code&gt;.xaml (a ResourceDictionary of
    /// strings, the key of each its x:Key); the code is what CurrentLang gives ("de", "en", "fr",
    /// "it"). A key without a text gives the key itself. Safe to call from any thread.
    /// </summary>
    public static class GTLangUtil
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static volatile Dictionary<string, string> _texts = new Dictionary<string, string>();

        /// <summary>
        /// The code of the language in use, null before a language is chosen.
        /// </summary>
        public static string CurrentLang { get; private set; }

        /// <summary>
        /// The text of the key, with its placeholders ({0}, {1} ...) filled with the arguments.
        /// </summary>
        public static string GetTranslation(string key, params object[] args)
        {
            if (key == null)
            {
                return string.Empty;
            }

            var text = _texts.TryGetValue(key, out var value) ? value : key;
            if (args == null || args.Length == 0)
            {
                return text;
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        /// <summary>
        /// Loads the string table of the language ("De", "en" ...); gives false, and keeps the
        /// language in use, when there is none.
        /// </summary>
        public static bool SwitchLanguage(string name)
        {
            var code = name?.Trim().ToLowerInvariant();
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }

            var file = FindTable(GTAppUtil.GetLocalizationDir(), code);
            if (file == null)
            {
                return false;
            }

            _texts = ReadTable(file);
            CurrentLang = code;
            GTAbstractGlobals.Config?.Set("lang", char.ToUpperInvariant(code[0]) + code.Substring(1));
            return true;
        }

        private static string FindTable(string folder, string code)
        {
            if (!Directory.Exists(folder))
            {
                return null;
            }

            return Directory.GetFiles(folder, "*.xaml")
                            .FirstOrDefault(f =>
                            {
                                var parts = Path.GetFileName(f).Split('.');
                                return parts.Length == 3 && string.Equals(parts[1], code, StringComparison.OrdinalIgnoreCase);
                            });
        }

        private static Dictionary<string, string> ReadTable(string file)
        {
            var key = XName.Get("Key", XamlNamespace);
            return XDocument.Load(file).Root?
                            .Elements()
                            .Where(e => e.Attribute(key) != null)
                            .GroupBy(e => e.Attribute(key).Value)
                            .ToDictionary(g => g.Key, g => g.First().Value)
                   ?? new Dictionary<string, string>();
        }
    }
}
