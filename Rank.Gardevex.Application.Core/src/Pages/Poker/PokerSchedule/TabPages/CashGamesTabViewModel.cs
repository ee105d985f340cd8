/*
 * View model for the cash games tab. It keeps the base tournaments tab behaviour and overrides
 * only the analytics report name, "CashGames", and the tab position, index 2.
 */
using Rank.API.Contracts;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages
{
    public class CashGamesTabViewModel : TournamentsTabViewModelBase
    {
        public CashGamesTabViewModel () : base()
        {
        }
    
        protected override string ReadyAnalyticsReport
        {
            get { return "CashGames"; }
        }
        public override int TabIndex
        {
            get { return 2; }
        }
    }
}
