/*
 * Supplies the active-players tab of the cash-game detail page, giving its analytics name and tab
 * position 0, which must match the order in which CashGameInfoViewModel adds tabs.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames.TabPages
{
    public class ActivePlayersTabViewModel : CashGameInfoTabViewModelBase
    {
        public ActivePlayersTabViewModel()
        {
  
        }

        protected override string ReadyAnalyticsReport
        {
            get
            {
                return "CashGameActivePlayersTab";
            }
        }
        public override int TabIndex
        {
            get
            {
                return 0;
            }
        }
    }
}
