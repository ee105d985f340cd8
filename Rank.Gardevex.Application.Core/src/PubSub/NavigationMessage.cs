namespace Rank.Gardevex.Application.Core.PubSub
{
    /// <summary>
    /// Base of the messages that ask for a navigation; publishing one marks navigation as in
    /// progress.
    /// </summary>
    public abstract class NavigationMessage : MessageBase
    {
    }
}
