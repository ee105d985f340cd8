using System;

namespace Rank.Gardevex.Application.Core.Support
{
    public static class UriExtensions
    {
        public static bool CompareBase(this Uri uri, Uri other)
        {
            var uriString = GetBaseUri(uri);
            var otherString = GetBaseUri(other);

            return string.Compare(uriString, otherString, StringComparison.CurrentCultureIgnoreCase) == 0;
        }

        static string GetBaseUri(Uri uri)
        {
            var str = Uri.UnescapeDataString(uri.ToString().Remove(0, uri.Scheme.Length));

            if (!string.IsNullOrEmpty(uri.Query))
            {
                // Cuts the unescaped string where the unescaped query starts, keeping only what
                // comes before the "?".
                str = str.Substring(0, str.IndexOf(Uri.UnescapeDataString(uri.Query), StringComparison.CurrentCultureIgnoreCase));
            }


            return str.Replace("mobile.", string.Empty).Replace("www.", string.Empty);
        }
    }
}
