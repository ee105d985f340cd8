/*
 * Ties the entrants tab to the shared tab base by returning the report name
 * "TournamentEntrantsTab" and tab index 2.
 */
using Newtonsoft.Json;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    public class TournamentEntrantsTabViewModel : TournamentInfoTabViewModelBase
    {
        protected override string ReadyAnalyticsReport
        {
            get { return "TournamentEntrantsTab"; }
        }


        public override int TabIndex
        {
            get { return 2; }
        }
    }
}
