/*
 * Contract for poker schedule data by site. Cash games, tournaments, entrants and sites come back
 * asynchronously in success-plus-data wrappers. The club lookups are synchronous and resolve a
 * casino club id against a ClubMapList the caller already holds, giving a site id, a club name or
 * whether poker is offered.
 */
using System.Threading.Tasks;

namespace Rank.API.Extended.Contracts
{
    public interface IPokerScheduleService
    {
        Task<CashGameList> GetAllCashGamesBySiteId(int siteId);
        Task<TournamentList> GetAllTournamentsBySiteId(int siteId);
        Task<TournamentEntryList>GetTournamentEntrants(int siteId, Tournament tournament);

        Task<TournamentSiteList> GetAllSites();
        Task<TournamentEntryList> GetTournamentFlightEntrants(int siteId, int tournamentId, int tournamentStageId);


        int GetSiteIdFromCasinoClubId(int clubId, ClubMapList clubMapList);
        string GetClubNameFromCasinoClubId(int clubId, ClubMapList clubMapList);


        bool IsPokerAvaliable(int clubId, ClubMapList clubMapList);

        Task<TournamentList> GetTournamentForId(int siteId, int tournamentId);
    }
}
