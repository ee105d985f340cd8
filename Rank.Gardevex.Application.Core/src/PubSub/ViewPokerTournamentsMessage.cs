/*
 * Carries no data. It is an empty NavigationMessage subtype, so only its type distinguishes it.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class ViewPokerTournamentsMessage : NavigationMessage
    {
        public ViewPokerTournamentsMessage() { }
    }
}
