/*
 * Provides string helpers for matching search words, for removing a casino name prefix from a
 * name, and a Replace that takes a StringComparison, which the prefix removal uses.
 */
using System;
using System.Linq;
using System.Text;

namespace Rank.Gardevex.Application.Core.Support
{
    public static class StringExtensions
    {
        public static bool AllWordsContained(this string searchIn, string searchText)
        {
            var parts = searchText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // Every space-separated word must occur in the text with a case-sensitive match; an
            // empty search text gives no parts, so the result is true.
            return parts.All(part => searchIn.Trim().Contains(part.Trim()));
        }

        static readonly string[] CasinoNamePrefixes =
        {
            "Gardevex G Casino",
            "Gardevex Casino",
            "Gardevex E Casino"
        };

        public static string StripCasinoName(this string name)
        {
            var stripped = name;

            var codePrefix = string.Empty;
            // A name like "A_Foo" has "A_" set aside so the prefix removal cannot touch it, and it
            // is put back afterwards.
            if (stripped.Length > 1 && stripped[1] == '_')
            {
                codePrefix = stripped.Substring(0, 2);
                stripped = stripped.Substring(2);
            }

            // Only the first listed prefix found in the name, ignoring case, is removed, because
            // of the break.
            foreach (var casinoNamePrefix in CasinoNamePrefixes.Where(casinoNamePrefix => name.ToLowerInvariant().Contains(casinoNamePrefix.ToLowerInvariant())))
            {
                stripped = stripped.Replace(casinoNamePrefix, string.Empty, StringComparison.CurrentCultureIgnoreCase).Trim(' ', ',', '.', ':', ';');
                break;
            }

            stripped = codePrefix + stripped;

            return stripped;
        }

        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparison)
        {
            var sb = new StringBuilder();

            var previousIndex = 0;
            var index = str.IndexOf(oldValue, comparison);
            while (index != -1)
            {
                sb.Append(str.Substring(previousIndex, index - previousIndex));
                sb.Append(newValue);
                // Searching resumes after the match, so inserted text is never searched again.
                index += oldValue.Length;

                previousIndex = index;
                index = str.IndexOf(oldValue, index, comparison);
            }
            sb.Append(str.Substring(previousIndex));

            return sb.ToString();
        }
    }
}
