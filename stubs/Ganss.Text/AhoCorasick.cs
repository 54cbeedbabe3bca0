// Stand-in for the AhoCorasick package (Ganss.Text; not served here): finds every occurrence of
// several words in a text, as GARDENOR calls it.
using System.Collections.Generic;
using System.Linq;

namespace Ganss.Text
{
    /// <summary>
    /// How two characters are compared.
    /// </summary>
    public sealed class CharComparer : IEqualityComparer<char>
    {
        private readonly bool _ignoreCase;

        private CharComparer(bool ignoreCase)
        {
            _ignoreCase = ignoreCase;
        }

        public static CharComparer OrdinalIgnoreCase { get; } = new CharComparer(true);

        public bool Equals(char x, char y) => _ignoreCase ? char.ToUpperInvariant(x) == char.ToUpperInvariant(y) : x == y;

        public int GetHashCode(char c) => (_ignoreCase ? char.ToUpperInvariant(c) : c).GetHashCode();
    }

    /// <summary>
    /// A word found at an index of the text; Word is the word as it was searched for.
    /// </summary>
    public struct WordMatch
    {
        public int Index { get; set; }

        public string Word { get; set; }
    }

    public static class AhoCorasickExtensions
    {
        /// <summary>
        /// Every occurrence of every word in the text (overlapping ones too), in the order of the
        /// text.
        /// </summary>
        public static IEnumerable<WordMatch> Contains(this string text, CharComparer comparer, params string[] words)
        {
            var matches = new List<WordMatch>();
            foreach (var word in words.Where(w => !string.IsNullOrEmpty(w)).Distinct())
            {
                for (var i = 0; i + word.Length <= text.Length; i++)
                {
                    var j = 0;
                    while (j < word.Length && comparer.Equals(text[i + j], word[j]))
                    {
                        j++;
                    }

                    if (j == word.Length)
                    {
                        matches.Add(new WordMatch { Index = i, Word = word });
                    }
                }
            }

            return matches.OrderBy(m => m.Index).ThenBy(m => m.Word.Length);
        }
    }
}
