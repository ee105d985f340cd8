/*
 * Wraps the poker schedule API. Each request method turns its numeric ids into strings, wraps them
 * in the matching parameters object with the default device fields, and calls CallPokerApi against
 * PokerBaseAddress. The other methods answer from a ClubMapList supplied by the caller, mapping a
 * casino club number to a poker site id or club name without making a request. A club with no
 * mapping gives site id 0 and an empty name, and IsPokerAvaliable treats that 0 as unavailable.
 */
using System.Linq;
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Extended.Contracts;
using Rank.API.Client.Security;

namespace Rank.API.Client.Proxies
{
    public class PokerScheduleProxy : ProxyBase, IPokerScheduleService
    {
        public PokerScheduleProxy(FederationProviderBase federationProvider)
            : base(federationProvider)
        { }

        public Task<CashGameList> GetAllCashGamesBySiteId(int siteId)
        {
            TournamentsParameters parameters = GetTournamentsParameters(siteId.ToString());
            return CallPokerApi<CashGameList>(Routes.GetCashGamesBySiteId, ApiSettings.PokerBaseAddress, parameters);
        }

        public Task<TournamentList> GetAllTournamentsBySiteId(int siteId)
        {
            TournamentsParameters parameters = GetTournamentsParameters(siteId.ToString());
            return CallPokerApi<TournamentList>(Routes.TournamentBySiteID(), ApiSettings.PokerBaseAddress, parameters);
        }

        public Task<TournamentList> GetTournamentForId(int siteId, int tournamentId)
        {
            TournamentEntryParameters parameters = GetTournamentEntryParameters(siteId.ToString(), tournamentId.ToString());
            return CallPokerApi<TournamentList>(Routes.GetTournamentForId, ApiSettings.PokerBaseAddress, parameters);
        }

        public bool IsPokerAvaliable(int clubId, ClubMapList clubMapList)
        {
            int siteId = MapID(clubId, clubMapList);

            // Any non-zero site id gives true. A club missing from the map, a null mapping list,
            // or a mapping whose site id is itself 0 all give false.
            return siteId == 0 ? false : true;
        }

        public Task<TournamentEntryList> GetTournamentEntrants(int siteId, Tournament tournament)
        {
            // Only the tournament's id is read from the Tournament object, so a null tournament
            // throws here.
            TournamentEntryParameters parameters = GetTournamentEntryParameters(siteId.ToString(), tournament.tournamentId.ToString());
            return CallPokerApi<TournamentEntryList>(Routes.GetTournamentEntries, ApiSettings.PokerBaseAddress, parameters);
        }

        public Task<TournamentEntryList> GetTournamentFlightEntrants(int siteId, int tournamentId, int tournamentStageId)
        {
            TournamentFlightEntryParameters parameters = GetTournamentFlightEntryParameters(siteId.ToString(), tournamentId.ToString(), tournamentStageId.ToString());
            return CallPokerApi<TournamentEntryList>(Routes.GetTournamentFlightEntries, ApiSettings.PokerBaseAddress, parameters);
        }

        public Task<TournamentSiteList> GetAllSites()
        {
            // The site list needs no ids, so only the default device parameters are sent.
            Parameters parameters = new Parameters();
            return CallPokerApi<TournamentSiteList>(Routes.GetAllSites, ApiSettings.PokerBaseAddress, parameters);
        }

        public string GetClubNameFromCasinoClubId(int clubId, ClubMapList clubMapList)
        {
            return MapName(clubId, clubMapList);
        }

        public int GetSiteIdFromCasinoClubId(int clubId, ClubMapList clubMapList)
        {
            return MapID(clubId, clubMapList);
        }


        private string MapName(int clubId, ClubMapList mapList)
        {
            // SingleOrDefault throws if two mappings share the casino club number. A null
            // clubMappingIds gives null through ?. and so the empty name, while a null mapList
            // itself throws.
            var entry = mapList.clubMappingIds?.SingleOrDefault(x => x.casinoClubNumber == clubId);

            return entry != null ? entry.clubName : string.Empty;
        }

        private int MapID(int clubId, ClubMapList mapList)
        {
            var entry = mapList.clubMappingIds?.SingleOrDefault(x => x.casinoClubNumber == clubId);

            // Zero doubles as the not-found result; club 7 with no mapping, for example, returns
            // 0.
            return entry != null ? entry.siteId : 0;
        }

        private TournamentsParameters GetTournamentsParameters(string siteId)
        {
            return new TournamentsParameters(siteId);
        }

        private TournamentEntryParameters GetTournamentEntryParameters(string siteId, string tournamentId)
        {
            return new TournamentEntryParameters(siteId, tournamentId);
        }

        private TournamentFlightEntryParameters GetTournamentFlightEntryParameters(string siteId, string tournamentId, string stageId)
        {
            return new TournamentFlightEntryParameters(siteId, tournamentId, stageId);
        }
    }
}
