using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience
{
    /// <summary>
    /// Carries the venue title and the expandable items that the page shows.
    /// </summary>
    public class PackageExperienceParameter
    {
        private const int PackageContentHeight = 60;

        public PackageExperienceParameter()
        {
        }

        public string ClubTitle { get; set; }

        /// <summary>
        /// Each item is turned into one expandable row on the page.
        /// </summary>
        public IEnumerable<StackItem> InfoContent { get; set; }

        /// <summary>
        /// One expandable row per package, named after it; opened, it lists the package's text,
        /// which opens in its own page.
        /// </summary>
        public static PackageExperienceParameter FromPackages(string clubTitle, IEnumerable<Packages> packages)
        {
            return new PackageExperienceParameter
            {
                ClubTitle = clubTitle,
                InfoContent = packages.Select(package => new StackItem
                {
                    Title = package.packname,
                    Height = PackageContentHeight,
                    Content = new StackLayout
                    {
                        Children = { new InfoListControl(1) { Items = new[] { new LongTextItem { Title = package.packname, Content = ToText(package.html) } } } }
                    }
                }).ToList()
            };
        }

        /// <summary>
        /// The package's markup as the plain text its text page shows.
        /// </summary>
        private static string ToText(string html)
        {
            return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", "")).Trim();
        }
    }
}
