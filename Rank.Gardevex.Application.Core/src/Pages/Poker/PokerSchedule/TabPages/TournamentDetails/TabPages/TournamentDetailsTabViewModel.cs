/*
 * View model for the tournament details tab that overrides only the analytics report name and a
 * fixed tab index of zero, leaving all other behaviour to TournamentInfoTabViewModelBase.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages
{
    public class TournamentDetailsTabViewModel : TournamentInfoTabViewModelBase
    {
        #region Constructors

        public TournamentDetailsTabViewModel()
        {
        }

        #endregion

        #region Overrides

        protected override string ReadyAnalyticsReport
        {
            get { return "TournamentDetailsTab"; }
        }

        public override int TabIndex
        {
            get { return 0; }
        }

        #endregion
    }
}
