/*
 * Gives the shared tab view model base the results tab's settings: tab index 3 and a fixed
 * analytics report name.
 */
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Services;
using Rank.API.Extended.Contracts;
using System.Collections.Concurrent;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    public class TournamentResultsTabViewModel : TournamentInfoTabViewModelBase
    {
        public override int TabIndex
        {
            get { return 3; }
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "TournamentResultsTab"; }
        }
    }
}
