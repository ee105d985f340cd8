/*
 * iOS variant of the flight details page, built on TabbedPageBaseiOS with the same view model
 * type. Its constructor likewise only stores the navigation parameter.
 */
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight
{
    [ViewModelType(typeof(TournamentFlightInfoViewModel))]
    public class TournamentFlightInfoPageiOS : TabbedPageBaseiOS
    {
        public TournamentFlightInfoPageiOS(TournamentFlightInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
