using Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls.SimpleText
{
    /// <summary>
    /// Simple property object used to pass data to the simple text page
    /// </summary>
    public class SimpleTextParameter
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        public string Body { get; set; }
    }
}
