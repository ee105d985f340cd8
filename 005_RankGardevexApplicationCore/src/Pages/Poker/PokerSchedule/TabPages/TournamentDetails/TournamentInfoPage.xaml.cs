#region Using Directives

using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.API.Extended.Contracts;

using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Resources;
using Rank.Gardevex.Application.Core.PubSub.Messages.Lifecycle;
using Rank.Gardevex.Application.Core.PubSub.Messages;
using Rank.Gardevex.Application.Core.Support.Utility;
using Rank.Gardevex.Application.Core.Support.Analytics;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support.Navigation;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.PubSub.Messages.Poker.PokerSchedule.TabPages;
using MetroLog;
using Rank.Gardevex.Application.Core.Pages.PublicOffers;
using Rank.Gardevex.Application.Core.ViewModels.Poker;
using Rank.API.Contracts;
using HtmlAgilityPack;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages;
using Rank.Gardevex.Application.Core.Support.Validation;

#endregion

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails
{
    [ViewModelType(typeof(TournamentInfoViewModel))]
    public partial class TournamentInfoPage : TabbedPageBase
    {
        /// <summary>
        /// Only the navigation parameter is stored here; this constructor does not call
        /// InitializeComponent or set up any layout.
        /// </summary>
        public TournamentInfoPage(TournamentInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
