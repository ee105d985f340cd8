/*
 * Xamarin.Forms tabbed page for the poker schedule, bound to PokerTournamentsViewModel by
 * attribute; its constructor only stores the given parameter in the NavigationParameter it
 * inherits from TabbedPageBase.
 */
using Rank.Gardevex.Application.Core.Support;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rank.API.Contracts;
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule
{
    [ViewModelType(typeof(PokerTournamentsViewModel))]

    public class PokerTournamentsPage

         : TabbedPageBase
    {
        public PokerTournamentsPage(PokerTournamentsPageParameter navigationParameter)
        {
            NavigationParameter  = navigationParameter;
        }
    }
}
