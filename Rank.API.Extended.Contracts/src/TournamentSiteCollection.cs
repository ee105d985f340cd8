/*
 * The data part of TournamentSiteList, holding the list of sites.
 */
using System.Collections.Generic;

namespace Rank.API.Extended.Contracts
{
    public class TournamentSiteCollection
    {
        public List<TournamentSite> listOfSite { get; set; }
    }


}
