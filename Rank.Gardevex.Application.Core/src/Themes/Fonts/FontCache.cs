/*
 * Memoizes built fonts in a static dictionary shared by every caller, keyed by font file name and
 * size, so each combination calls FontBuilder.Build only once.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Themes.Fonts
{
    public class FontCache
    {

        private static readonly Dictionary<string, Font> Cache = new Dictionary<string, Font>();

        public static Font GetFont(FontBuilder builder)
        {
            // FontFamily.Default has a null file name, so it produces a key such as "-14" rather
            // than "default-14".
            var fontFileName = builder.FontFamily != null ? builder.FontFamily.FontFileName : "default";
            var fontSize = builder.Size.ToString();
            var key = string.Format("{0}-{1}", fontFileName, fontSize);
            if (!Cache.ContainsKey(key))
            {
                var font = builder.Build();
                Cache.Add(key, font);
            }
            return Cache[key];
        }
    }
}
