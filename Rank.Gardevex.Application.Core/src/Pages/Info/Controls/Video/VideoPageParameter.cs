/*
 * Carries the video URL, starting orientation and title that VideoPage and its view model read
 * when opened.
 */
namespace Rank.Gardevex.Application.Core.Pages.Info.Controls.Video
{
	using Services;

	public class VideoPageParameter
	{
		public string Url { get; set; }
		public Orientation Orientation { get; set; }
        public string VideoTitle { get; set; }
    }
}
