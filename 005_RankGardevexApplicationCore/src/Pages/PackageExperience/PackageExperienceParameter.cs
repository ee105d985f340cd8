using Rank.Gardevex.Application.Core.Pages.Info.Model;
using System.Collections.Generic;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience
{
    /// <summary>
    /// Carries the venue title and the expandable items that the page shows.
    /// </summary>
    public class PackageExperienceParameter
    {
        public PackageExperienceParameter()
        {
        }

        public string ClubTitle { get; set; }

        /// <summary>
        /// Each item is turned into one expandable row on the page.
        /// </summary>
        public IEnumerable<StackItem> InfoContent { get; set; }
    }
}
