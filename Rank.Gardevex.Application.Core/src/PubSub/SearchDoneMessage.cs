namespace Rank.Gardevex.Application.Core.PubSub
{
    /// <summary>
    /// Sent when the casino search has finished, so the finder tabs filter again.
    /// </summary>
    public class SearchDoneMessage : MessageBase
    {
    }
}
