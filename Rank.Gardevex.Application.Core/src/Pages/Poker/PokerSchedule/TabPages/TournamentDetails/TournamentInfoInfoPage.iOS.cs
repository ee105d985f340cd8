/*
 * Provides the iOS tabbed tournament info page, bound to the tournament info view model, and
 * stores the given tournament parameter as its NavigationParameter.
 */
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails
{
    [ViewModelType(typeof(TournamentInfoViewModel))]
    public class TournamentInfoPageiOS : TabbedPageBaseiOS
    {
        public TournamentInfoPageiOS(TournamentInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }    
    }
}
