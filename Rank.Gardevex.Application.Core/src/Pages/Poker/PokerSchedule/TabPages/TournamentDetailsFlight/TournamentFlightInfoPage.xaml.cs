/*
 * Tabbed flight details page bound to TournamentFlightInfoViewModel. Its constructor only stores
 * the navigation parameter for the page base.
 */
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight
{
    [ViewModelType(typeof(TournamentFlightInfoViewModel))]
    public class TournamentFlightInfoPage : TabbedPageBase
    {
        public TournamentFlightInfoPage(TournamentFlightInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
