/*
 * Response for entrant calls: a success flag plus data holding listOfTournamentEntry.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Rank.API.Extended.Contracts
{
    public class TournamentEntryList
    {
        public bool success { get; set; }

        public TournamentEntryCollection data { get; set; }


    }
}
