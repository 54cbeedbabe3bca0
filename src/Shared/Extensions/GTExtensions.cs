using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Shared.i18n;

namespace Shared.Extensions
{
    /// <summary>
    /// Extension methods on strings and collections that the whole program uses.
    /// </summary>
    public static class GTExtensions
    {
        /// <summary>
        /// Null, empty and white space only count as empty.
        /// </summary>
        public static bool IsEmpty(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// Whether the text is well formed as a path: no character a path cannot hold, and a full
        /// path can be made of it. Relative paths, UNC paths and environment variables such as
        /// %APPDATA% pass; whether the path exists is not asked.
        /// </summary>
        public static bool IsValidPath(this string path)
        {
            if (path.IsEmpty() || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }

            try
            {
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The text of a translation key (GTLangUtil.GetTranslation).
        /// </summary>
        public static string GetTranslation(this string key, params object[] args) => GTLangUtil.GetTranslation(key, args);

        /// <summary>
        /// Keeps letters, digits, '_', '-' and '.', so that the text can stand in a file name.
        /// </summary>
        public static string RemoveSpecialCharacters(this string value) => value == null ? null : Regex.Replace(value, "[^A-Za-z0-9_.-]", string.Empty);

        /// <summary>
        /// Replaces every character that is no ASCII letter, digit or '_' with the replacement.
        /// </summary>
        public static string RemoveSpecialCharactersWithReplace(this string value, char replacement) =>
            value == null ? null : Regex.Replace(value, "[^A-Za-z0-9_]", replacement.ToString());

        /// <summary>
        /// Whether the text is an absolute http URL (or https, where allowed).
        /// </summary>
        public static bool IsValidHttpUrl(this string url, bool allowHttps)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || (allowHttps && uri.Scheme == Uri.UriSchemeHttps));
        }

        /// <summary>
        /// Whether the path is a UNC path: \\server\share, perhaps with more below.
        /// </summary>
        public static bool IsUncDrive(this string path) => path != null && Regex.IsMatch(path, @"^\\\\[^\\/]+\\[^\\/]+");

        public static bool HasNumberOrLetter(this string value) => value != null && value.Any(char.IsLetterOrDigit);

        /// <summary>
        /// Whether the text starts with one of the prefixes (empty ones aside).
        /// </summary>
        public static bool StartsWith(this string value, IEnumerable<string> prefixes) =>
            value != null && prefixes.Any(p => !string.IsNullOrEmpty(p) && value.StartsWith(p, StringComparison.Ordinal));

        /// <summary>
        /// Removes the suffixes from the end of the text as long as it ends with one (empty ones
        /// aside), e.g. the end of a comment.
        /// </summary>
        public static string TrimEnd(this string value, IEnumerable<string> suffixes)
        {
            if (value == null)
            {
                return null;
            }

            var endings = suffixes.Where(s => !string.IsNullOrEmpty(s)).ToList();
            var found = true;
            while (found)
            {
                found = false;
                foreach (var ending in endings.Where(e => value.EndsWith(e, StringComparison.Ordinal)))
                {
                    value = value.Substring(0, value.Length - ending.Length);
                    found = true;
                }
            }

            return value;
        }

        public static void AddRange<T>(this ConcurrentQueue<T> queue, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                queue.Enqueue(item);
            }
        }
    }
}
