using Rank.Gardevex.Application.Core.Pages.Info.Model;

namespace Rank.Gardevex.Application.Core.PubSub
{
    /// <summary>
    /// Names the info video the user started.
    /// </summary>
    public class VideoPlayedMessage : MessageBase
    {
        public VideoItem VideoItem { get; set; }
    }
}
