using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls.Video
{
    /// <summary>
    /// Bare bones page. Almost no functionality
    /// </summary>
    internal class VideoPageViewModel : Rank.Gardevex.Application.Core.ViewModels.ViewModelBase<VideoPageParameter>
    {
    }

    /// <summary>
    /// Orientation selects the first layout and requested rotation; Url must be a YouTube embed
    /// link for a video id to be found.
    /// </summary>
    public class VideoPageParameter
    {
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the video title.
        /// </summary>
        /// <value>
        /// The video title.
        /// </value>
        public string VideoTitle { get; set; }
    }
}
