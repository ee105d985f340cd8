/*
 * Gives the tournament details tab its analytics report name and tab index 0. All other behaviour
 * comes from the shared tournament info tab base.
 */
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    public class TournamentDetailsTabViewModel : TournamentInfoTabViewModelBase
    {
        override protected string ReadyAnalyticsReport
        {
            get { return "TournamentDetailsTab"; }
        }

        public override int TabIndex
        {
            get { return 0; }
        }
    }
}
