/*
 * iOS counterpart of the tournaments page, bound to the same view model and storing the same
 * parameter type, but deriving from TabbedPageBaseiOS.
 */
using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule
{
    [ViewModelType(typeof(PokerTournamentsViewModel))]
    public  class PokerTournamentsPageiOS
        : TabbedPageBaseiOS
    {
        public PokerTournamentsPageiOS(PokerTournamentsPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
