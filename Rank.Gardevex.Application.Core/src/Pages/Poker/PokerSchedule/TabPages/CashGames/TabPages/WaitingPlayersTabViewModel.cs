/*
 * Waiting-players tab view model, adding to its base class only the analytics report name and tab
 * index 1.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames.TabPages
{
    public class WaitingPlayersTabViewModel : CashGameInfoTabViewModelBase
    {
        public WaitingPlayersTabViewModel ()
        {
        }

        protected override string ReadyAnalyticsReport {
            get {
                return "CashGameWaitingPlayersTab";
            }
        }

        public override int TabIndex {
            get {
                return 1;
            }
        }
    }
}
