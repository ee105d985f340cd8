/*
 * Response for tournament calls: a success flag plus data holding listOfTournament.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Rank.API.Extended.Contracts
{
    public class TournamentList
    {
        public bool success { get; set; }
        public TournamentCollection data { get; set; }

    }


}
