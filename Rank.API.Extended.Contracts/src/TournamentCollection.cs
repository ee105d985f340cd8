/*
 * The data part of TournamentList, holding its list of tournaments.
 */
using System.Collections.Generic;

namespace Rank.API.Extended.Contracts
{
    public class TournamentCollection
    {
        public List<Tournament> listOfTournament { get; set; }
    }


}
