/*
 * Maps casino club ids and numbers to poker site ids and club names. IPokerScheduleService uses a
 * ClubMapList to look up the site id, club name and poker availability for a club id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Rank.API.Extended.Contracts
{
    public class ClubMapList
    {
        public List<ClubMap> clubMappingIds { get; set; }
    }

    public class ClubMap
    {
        public int siteId { get; set; }

        public int casinoClubId { get; set; }

        public int casinoClubNumber { get; set; }

        public string clubName { get; set; }

        public ClubMap()
        {

        }
    }
}
