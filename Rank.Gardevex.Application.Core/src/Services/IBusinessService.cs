/*
 * Declares the data contract the app reads from, covering casinos and their media and events,
 * event categories, legal, help and playpoints pages, payment methods, account and customer
 * details, promotions, poker tournaments, flights and cash games, club packages, and membership
 * and playpoint data. Nearly every member returns a Task. The synchronous ones look up club data
 * by id or pick packages out of an already-fetched object. The membership-by-card and
 * playpoint-balance calls take an AuthToken argument, which is the type GetOAuthToken returns.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Rank.API.Contracts;
using Rank.API.Contracts.Data;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Caching.Retention;
using Newtonsoft.Json.Linq;
using Rank.Gardevex.Application.Core.Models;


namespace Rank.Gardevex.Application.Core.Services
{
    public interface IBusinessService
    {
        /// <summary>
        /// Returns one string per RetentionDataSourceKey, so a caller can look up each precompiled
        /// entry by its key.
        /// </summary>
        Task<Dictionary<RetentionDataSourceKey, string>> GeneratePrecompiledCache();

        Task<Casino[]> GetCasinos();

        Task<CasinoDetails> GetCasinoDetails(int casinoId);

        Task<MediaLink[]> GetCasinoMedia(int casinoNumber);

        Task<EventCategory[]> GetEventCategories();

        Task<Event[]> GetEventsByCategory(int eventCategoryId);

        Task<Event[]> GetCasinoEvents(int casinoNumber);

        Task<GeneralInfo> GetLegalInfo();

        Task<GeneralInfo> GetHelpInfo();

        Task<GeneralInfo> GetPlaypointsInfo();

        Task<PaymentMethod[]> GetPaymentMethods();

        Task<Account> GetAccount();

        Task<CustomerDetails> GetCustomerDetails();

        Task<Promotion[]> GetPromotions(ContentTypes contentType);

        Task<TournamentList> GetAllTournamentsBySiteId(int siteId);

        Task<TournamentEntryList> GetTournamentEntryBySiteAndTournamentId(int siteId, Tournament tournament);
        Task<TournamentSiteList> GetAllSites();

        Task<TournamentList> GetTournamentDetails(int siteId, int tournamentId);

        /// <summary>
        /// Takes the same arguments as GetTournamentDetails and returns the same type, so callers
        /// can switch between the two without other changes.
        /// </summary>
        Task<TournamentList> GetTournamentDetailsRefresh(int siteId, int tournamentId);

        Task<TournamentEntryList> RefreshTournamentEntryBySiteAndTournamentId(int siteId, Tournament tournament);
        Task<TournamentEntryList> GetFlightEntry(TournamentStage tournamentStage);
        Task<CashGameList> GetCashGameBySiteId(int siteId);
        Task<JObject> GetPackagesForAllClubs();
        /// <summary>
        /// Synchronous: takes a JObject, the type GetPackagesForAllClubs returns, and selects the
        /// packages for one clubNumber from it.
        /// </summary>
        List<Packages> GetPackageListFromObject(JObject obj, int clubNumber);
        Task<AuthToken> GetOAuthToken();
        Task<MembershipNumber> GetMembershipNumber();
        Task<MembershipNumber> GetMembershipNumberFromCardNumber(AuthToken token, string cardNumber, string dateOfBirth);
        Task<PlaypointBalance> GetPlaypointBalance(AuthToken token, string membershipNumber);
        /// <summary>
        /// The parameter is spelled cludId, so named arguments must use that spelling.
        /// </summary>
        int GetPokerTournamentSiteIdByCasinoId(int cludId);
        string GetCasinoClubNameByCasinoId(int clubId);
        bool IsPokerAvaliable(int clubId);
    }
    
}
