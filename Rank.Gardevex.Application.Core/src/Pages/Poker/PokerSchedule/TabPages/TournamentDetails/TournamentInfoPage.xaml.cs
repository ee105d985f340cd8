/*
 * Opens a tournament's details as a tabbed page backed by TournamentInfoViewModel. The constructor
 * only stores the navigation parameter. Unlike the entrants page, it calls no InitializeComponent
 * and sets up no layout here.
 */
#region Using Directives

using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.API.Extended.Contracts;

using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.ViewModels;
using MetroLog;
using Rank.API.Contracts;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages;

#endregion

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails
{
    [ViewModelType(typeof(TournamentInfoViewModel))]
    public partial class TournamentInfoPage : TabbedPageBase
    {
        public TournamentInfoPage(TournamentInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
