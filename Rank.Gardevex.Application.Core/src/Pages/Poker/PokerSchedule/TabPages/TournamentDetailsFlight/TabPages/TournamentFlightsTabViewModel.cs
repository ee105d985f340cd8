/*
 * Gives the flights tab the report name "TournamentFlightTab" and tab index 1, one before the
 * entrants tab's index 2.
 */
using Newtonsoft.Json;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    public class TournamentFlightsTabViewModel : TournamentInfoTabViewModelBase
    {
        protected override string ReadyAnalyticsReport
        {
            get { return "TournamentFlightTab"; }
        }
        public override int TabIndex
        {
            get { return 1; }
        }
    }
}
