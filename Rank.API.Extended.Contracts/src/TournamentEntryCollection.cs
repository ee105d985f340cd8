/*
 * The data part of TournamentEntryList, holding the list of entrants.
 */
using System.Collections.Generic;

namespace Rank.API.Extended.Contracts
{
    public class TournamentEntryCollection
    {
        public List<TournamentEntrant> listOfTournamentEntry { get; set; }
    }


}
