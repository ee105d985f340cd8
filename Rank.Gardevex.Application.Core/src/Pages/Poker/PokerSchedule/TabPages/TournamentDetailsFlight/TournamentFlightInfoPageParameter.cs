/*
 * Carries the tournament, its stages, entrant count, entries and two flags to the flight detail
 * pages as one navigation parameter. The caller sets the public members, and the getters only read
 * them.
 */
using System.Collections.Generic;
using Rank.API.Extended.Contracts;
using Rank.API.Client;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight
{
    public class TournamentFlightInfoPageParameter
    {
        public Tournament currentTournament;
        public List<TournamentStage> tournamentStage;
        public int currentTournamentEntrantsCount;
        public List<TournamentEntryList> AllFlightEntries { get; set; }
        public List<TournamentEntrant> AllEntries { get; set; }
        public bool isPrevious;
        public bool hasFlight;

        /// <summary>
        /// Never returns null. When no tournament is set, each call returns a new empty Tournament,
        /// so callers such as the results page can dereference the result directly.
        /// </summary>
        public Tournament GetCurrentTournament()
        {
            if (currentTournament != null)
            {
                return currentTournament;
            }
            else
            {
                return new Tournament();
            }
        }

        public int GetCurrentTournamentEntrantCount()
        {
            return currentTournamentEntrantsCount;
        }
    }
}
