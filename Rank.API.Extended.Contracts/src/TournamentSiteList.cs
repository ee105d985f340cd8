/*
 * Response for GetAllSites: a success flag plus data holding listOfSite.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Rank.API.Extended.Contracts
{
    public class TournamentSiteList
    {
        public bool success { get; set; }
        public TournamentSiteCollection data { get; set; }
    }
}
