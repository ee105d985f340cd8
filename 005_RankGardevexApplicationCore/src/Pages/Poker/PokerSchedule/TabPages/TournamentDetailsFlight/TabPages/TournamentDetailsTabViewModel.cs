using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.GameFlight;
using Rank.Gardevex.Application.Core.Pages.Statistics.Statistics;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels.Poker.PokerSchedule.GameFlight;
using Rank.Gardevex.Application.Core.ViewModels.Poker.Statistics;
using Rank.Gardevex.Application.Resources;
using Rank.Gardevex.Application.Respositories.Support;
using Rank.Gardevex.DAL;
using Rank.Gardevex.DomainLogic;
using Rank.Gardevex.Support;
using Rank.Gardevex.Application.Core.Tables;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.Results;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    /// <summary>
    /// Details tab of the tournament flight pages; the base class supplies the shared behaviour.
    /// </summary>
    public class TournamentDetailsTabViewModel : TournamentInfoTabViewModelBase
    {
        /// <summary>
        /// Name reported to analytics when this tab becomes ready.
        /// </summary>
        override protected string ReadyAnalyticsReport
        {
            get { return "TournamentDetailsTab"; }
        }

        /// <summary>
        /// Zero places this tab first among the flight tabs.
        /// </summary>
        public override int TabIndex
        {
            get { return 0; }
        }
    }
}
