/*
 * One poker site as GetAllSites returns it: ids, name, contact details and coordinates.
 * Coordinates are single-precision floats, and timestamp is a plain int that nothing here
 * converts.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rank.API.Extended.Contracts
{
    public class TournamentSite
    {


        public int siteId { get; set; }

        public int customerId { get; set; }

        public string name { get; set; }

        public int timestamp { get; set; }

        public string address { get; set; }

        public string postcode { get; set; }

        public string phone { get; set; }

        public string fax { get; set; }

        public string website { get; set; }

        public string email { get; set; }

        public float lat { get; set; }

        public float lng { get; set; }



        public TournamentSite()
        {

        }
    }
}
