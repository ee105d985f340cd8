namespace Rank.Gardevex.Application.Core.PubSub
{
    /// <summary>
    /// Sent when a gallery picture is opened.
    /// </summary>
    public class ViewGalleryImageMessage : MessageBase
    {
    }
}
