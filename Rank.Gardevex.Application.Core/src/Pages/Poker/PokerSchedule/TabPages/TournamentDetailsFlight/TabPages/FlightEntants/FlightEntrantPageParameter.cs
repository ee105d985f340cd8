/*
 * Carries the tournament, the flight's entrant list and the flight name from the calling page to
 * the entrants page and its view model. None of the values are checked, so any of them may be
 * null.
 */
using Rank.API.Contracts;
using Rank.API.Extended.Contracts;
using System.Collections.Generic;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages.FlightEntants
{
    public class FlightEntrantPageParameter
    {
        public FlightEntrantPageParameter()
        {

        }

        public Tournament currentTournament
        {
            get;
            set;
        }

        public List<TournamentEntrant> currentFlightEntrants
        {
            get;
            set;
        }

        public string FlightName
        {
            get;
            set;
        }
    }
}
