/*
 * Carries the selected tournament, its entrant count and a previous flag between tournament pages
 * as public fields.
 */
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails
{
    public class TournamentInfoPageParameter
    {
        public Tournament currentTournament;
        public int currentTournamentEntrantsCount;

        public bool isPrevious;

        public TournamentInfoPageParameter()
        {

        }

        /// <summary>
        /// Returns a new empty Tournament when none was set, so callers never receive null; each
        /// such call creates a fresh instance.
        /// </summary>
        public Tournament GetCurrentTournament()
        {
            if (this.currentTournament != null)
            {
                return this.currentTournament;
            }
            else
            {
                return new Tournament();
            }
        }
        public int GetCurrentTournamentEntrantsCount()
        {
            return this.currentTournamentEntrantsCount;
        }
    }
}
